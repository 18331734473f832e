/*
 * Mirrors the mark pop-up for hugs. Each new true flag whose key contains "Hugged" is recorded
 * once and, unless loading or asked to be quiet, grows a pop-up, plays a sound and Dropsy's
 * delighted sound, and after 2.4 s runs the hug achievement checks. Update polls while loading, or
 * while control is free and Dropsy isn't playing a custom animation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Hugger : MonoBehaviour {
  static Hugger inst;

  List<string> hugs = new List<string>();

  bool appearing;
  float timer;
  SpriteRenderer spriteRenderer;

  void Awake() {
    inst = this;

    spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
  }

  void Start() {
    ForceAdd();
  }

  void Update() {
    // Checks if Hugger doesn't exist, or if dialog is active, or if you're
    // pissing yourself.
    if (GameState.IsLoading || (!Director.BlockControl && Player.Dropsy.manager.NotPlayingCustom())) {
      Add(false);
    }

    if (appearing) {
      timer += Time.deltaTime;

      float scale = Util.EaseEnds(Util.Clamp(timer, 0, 1), 1);
      transform.localScale = new Vector3(scale, scale, 1);

      if (scale >= 0.1f) {
        spriteRenderer.enabled = true;
      }

      if (timer > 2.4f) {
        appearing = false;
        Achievements.CheckHuggalo();
        Achievements.CheckMoistening();
        Achievements.CheckClownAboutTown();
        Achievements.CheckGreenNubs();
        Achievements.CheckChurchOfClown();
        Achievements.CheckProbingForHugs();
        Achievements.CheckGoodSamariclown();
      }
    }
    else {
      spriteRenderer.enabled = false;
    }
  }

  /// <summary>
  /// With quiet set, current hug flags are recorded without pop-ups, so later polls won't announce
  /// them.
  /// </summary>
  public static void ForceAdd(bool quiet = false) {
    if (inst != null)
      inst.Add(quiet);
  }

  public static void Clear() {
    // After clearing, the next Add treats every set hug flag as new again.
    if (inst != null)
      inst.hugs.Clear();
  }

  void Add(bool quiet) {
    foreach(KeyValuePair<string, bool> pair in GameState.Flags) {
      if (pair.Key.Contains("Hugged") && pair.Value && !hugs.Contains(pair.Key)) {
        hugs.Add(pair.Key);

        if (!GameState.IsLoading && !quiet) {
          Appear();
        }
      }
    }
  }

  void Appear() {
    timer = 0;
    appearing = true;

    AudioClip ac = Resources.Load("Audio/Sounds/UISounds/incedental-hugyay", typeof(AudioClip)) as AudioClip;
    SoundPlayer.PlayClip(ac);

    Dropsy.SoundDelighted();
  }
}
