/*
 * Plays a timed splash sequence with an intro sound and then loads the Title scene; Update drives
 * Director so the queued events run.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	public Sprite ADrateNix;
	public Sprite AlnoTra;
	public Sprite Ixvozo;
	public SpriteRenderer black;
	
	private SpriteRenderer spriteRenderer;
	
	private void Awake()
	{
		Storage.LoadSettings();
		spriteRenderer = GetComponent<SpriteRenderer>();
		UnityEngine.Cursor.visible = false;
	}
	
	private void Start()
	{
		// Shows Ixvozo, then ADrateNix, then AlnoTra, then enables black before loading Title.
		Director.Enqueue(0.5,
			ScriptEvent.Do(() => { spriteRenderer.sprite = Ixvozo; black.enabled = false; SoundPlayer.Play("Audio/Sounds/intro-official"); }),
			1.65, ScriptEvent.Do(() => { spriteRenderer.sprite = ADrateNix; }),
			2.65, ScriptEvent.Do(() => { spriteRenderer.sprite = AlnoTra; }),
			2.6, ScriptEvent.Do(() => { black.enabled = true; }),
			2.0, ScriptEvent.Do(() => { Application.LoadLevel("Title"); })
		);
	}
	
	private void Update()
	{
		Director.Update();
	}
}
