using UnityEngine;

/// <summary>
/// Shows and hides the world map: the root object "World Map" loaded once with the interface. Its
/// markers are children named "... Marker".
/// </summary>
public static class WorldMap
{
    private const float ShowPointSeconds = 5f;

    private static GameObject map;

    /// <summary>
    /// True while the map is shown.
    /// </summary>
    public static bool IsOpen
    {
        get { return map != null && map.activeInHierarchy; }
    }

    /// <summary>
    /// Shows the map in the UI camera's view with only the named marker, or none for "".
    /// </summary>
    public static void Show(string marker)
    {
        if (!FindMap())
        {
            return;
        }

        foreach (Transform child in map.transform)
        {
            if (child.name.EndsWith(" Marker"))
            {
                child.gameObject.SetActive(child.name == marker);
            }
        }

        if (CameraSystem.uiCamera != null)
        {
            Vector3 view = CameraSystem.uiCamera.transform.position;
            map.transform.position = new Vector3(view.x, view.y, map.transform.position.z);
        }
        map.SetActive(true);
    }

    public static void Hide()
    {
        if (FindMap())
        {
            map.SetActive(false);
        }
    }

    /// <summary>
    /// Queues showing the map with the named marker until a click, a right click or a few seconds
    /// have passed, then hiding it.
    /// </summary>
    public static void EnqueueShowPoint(string marker)
    {
        float time = 0f;
        Director.Enqueue(
            ScriptEvent.Do(() => Show(marker)),
            ScriptEvent.Repeat(() => { time += Time.deltaTime; })
                .Until(() => !IsOpen || Input.GetMouseButtonUp(0) || time >= ShowPointSeconds),
            ScriptEvent.Do(Hide)
        );
    }

    /// <summary>
    /// The shown map is found by name; a hidden one is the one found before.
    /// </summary>
    private static bool FindMap()
    {
        GameObject found = GameObject.Find("World Map");
        if (found != null)
        {
            map = found;
        }
        return map != null;
    }
}
