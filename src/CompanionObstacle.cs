/*
 * Each frame, the PolyNavObstacle on this object is on only while the current player's obstacle
 * flag is set and both flag lists pass.
 */
using UnityEngine;
using System.Linq;

public class CompanionObstacle : MonoBehaviour {
	public bool obstacleForDropsy, obstacleForEughh, obstacleForMousy, obstacleForBirdie;

  public string[] FlagsMustBeOn, FlagsMustBeOff;
	private PolyNavObstacle obstacle;
	
	private void Awake() {
		obstacle = gameObject.GetComponent<PolyNavObstacle>();
	}
	
	private void Update() {
		// A null flag list sets no condition. FlagsMustBeOn passes when none of its flags is off,
		// and FlagsMustBeOff when none is on.
		obstacle.enabled = (Player.Current == Player.Dropsy && obstacleForDropsy
		                    || Player.Current == Player.Eughh && obstacleForEughh
		                    || Player.Current == Player.Mousy && obstacleForMousy
		                    || Player.Current == Player.Birdy && obstacleForBirdie)
		                    && (FlagsMustBeOn == null || !FlagsMustBeOn.Any(f => !Flags.Get(f)))
        && (FlagsMustBeOff == null || !FlagsMustBeOff.Any(f => Flags.Get(f)));
	}
}
