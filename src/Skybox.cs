/*
 * Finds or creates the Skybox object and sets its sky, cloud and silhouette sprites for the
 * current time of day. SetSilhouette is the public entry; it refreshes the cached renderers before
 * SetSkybox uses them.
 */
using UnityEngine;

public class Skybox
{
	private static GameObject skybox;
	private static SpriteRenderer sky;
	private static SpriteRenderer clouds;
	private static SpriteRenderer silhouette;

	public static void SetSilhouette(string customSilhouette)
	{
		CreateSkybox();
		SetSkybox(customSilhouette);
	}

	private static void CreateSkybox()
	{
		skybox = GameObject.Find("Skybox");
		if (skybox == null)
		{
			// Created only when no object named Skybox exists, and parented under the Stage
			// object, which must be present.
			skybox = GameObject.Instantiate(Resources.Load("Prefabs/System/Skybox") as GameObject) as GameObject;
			skybox.transform.position = new Vector3(0, 0, -100f);
			skybox.transform.name = "Skybox";
			skybox.transform.parent = GameObject.Find("Stage").transform;
		}
		// Looked up on every call so the static renderers belong to the Skybox in the loaded
		// scene.
		sky = skybox.transform.FindChild("Sky").GetComponent<SpriteRenderer>();
		clouds = skybox.transform.FindChild("Clouds").GetComponent<SpriteRenderer>();
		silhouette = skybox.transform.FindChild("Silhouette").GetComponent<SpriteRenderer>();
	}
	
	private static void SetSkybox(string customSilhouette)
	{
		var sceneName = Application.loadedLevelName;
		// Dusk with no custom name loads sil-dusk-generic; any time other than Dawn, Day or Dusk
		// maps to night.
		var silhouetteName = string.IsNullOrEmpty(customSilhouette) ? "generic" : customSilhouette;
		var timeOfDay =
			Clock.CurrentTime == TimeOfDay.Dawn ? "dawn" :
			Clock.CurrentTime == TimeOfDay.Day ? "day" :
			Clock.CurrentTime == TimeOfDay.Dusk ? "dusk" : "night";
		sky.sprite = Resources.Load<Sprite>("Graphics/Skybox/Sky/sky-" + timeOfDay);
		clouds.sprite = Resources.Load<Sprite>("Graphics/Skybox/Clouds/clouds-" + timeOfDay);
		silhouette.sprite = Resources.Load<Sprite>("Graphics/Skybox/Silhouette/sil-" + timeOfDay + "-" + silhouetteName);
		// Only the forest silhouette sets the Parallax multiplicator x, to 0.5.
		if (silhouetteName == "forest")
		{
			silhouette.GetComponent<Parallax>().multiplicator.x = 0.5f;
		}
	}
}
