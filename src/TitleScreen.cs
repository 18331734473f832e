/*
 * Runs the title menu: a cursor object follows the mouse, and the buttons under it get forced
 * hover and press states. Play continues the autosave or starts the intro, Restart starts the
 * intro and Quit exits. Director.Update runs every frame so queued events fire, and once started
 * is set the menu stops responding.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
	private bool titleLoop = true;

	private GameObject cursor;
	private GameObject buttons;
	private GameObject clicker;
	private AnimationController logoAnim;

	private bool showClicker = true;
	private bool autosaveExists;
	private bool started;
	
	private void Awake()
	{
		autosaveExists = Storage.AutosaveExists;
		buttons = GameObject.Find("Buttons");
		cursor = GameObject.Find("Cursor");
		clicker = GameObject.Find("Clicker");
		logoAnim = GameObject.Find("Logo").GetComponent<AnimationController>();

		// Without an autosave, Restart is hidden and the button group moves 24 units left.
		if (!autosaveExists)
		{
			GameObject.Find("Restart").SetActive(false);
			buttons.transform.position = new Vector3(buttons.transform.position.x - 24, buttons.transform.position.y, buttons.transform.position.z);
		}
	}

	private void Start()
	{
		UnityEngine.Cursor.visible = false;
		GameState.Clear();
		Inventory.Clear();
	}

	private void Update()
	{
		Director.Update();
		
		if (started)
		{
			return;
		}

		// Set false every frame, so the buttons stay active and the clicker stays hidden.
		showClicker = false;

		buttons.SetActive(!showClicker);
		clicker.SetActive(showClicker);
	
		cursor.transform.position = GameObject.Find("Camera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

		if (!showClicker)
		{
			foreach (Transform button in buttons.transform)
			{
				// Every child except Cursor needs a PolygonCollider2D and a ClickSprite.
				if (button.name == "Cursor")
				{
					continue;
				}
			
				bool hover = button.GetComponent<PolygonCollider2D>().OverlapPoint(new Vector2(cursor.transform.position.x, cursor.transform.position.y));
				var sprite = button.GetComponent<ClickSprite>();
				sprite.ForceHover = hover;
				sprite.ForcePress = Input.GetMouseButton(0);
			
				// Buttons act on mouse release while hovered.
				if (hover && Input.GetMouseButtonUp(0))
				{
					if (button.name == "Restart")
					{
						started = true;
						PlayIntro();
					}
					else if (button.name == "Play")
					{
						// Play hides the logo, removes the buttons and cursor, and queues the
						// choice between continuing and the intro with Director.
						logoAnim.Play("Disappear", () => { logoAnim.spriteRenderer.enabled = false; });
						Destroy(buttons);
						Destroy(cursor);
						started = true;
						Director.Enqueue(2, ScriptEvent.Do(() =>
						{
							if (autosaveExists)
							{
								Storage.ContinueGame();
							}
							else
							{
								PlayIntro();
							}
						}));
					}
					else if (button.name == "Quit")
					{
						Application.Quit();
					}
				}
			}
		}

		if (showClicker)
		{
			if (Input.GetMouseButtonUp(0))
			{
				showClicker = false;
				if (!autosaveExists)
				{
					PlayIntro();
				}
			}
		}
	}
	
	private void PlayIntro()
	{
		// The Video Intro scene loads only from the Disappear animation's completion callback.
		logoAnim.Play("Disappear", () => { Application.LoadLevel("Video Intro"); });
	}
}
