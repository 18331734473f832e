using UnityEngine;

public class ProximitySound : MonoBehaviour {

    public AudioSource source;
    int ticks = 0;
    public bool itsMusic;

    void Awake()
    {
        // If the source isn't set, default to the proximity sound's AudioSource
        if (source == null)
            source = GetComponent<AudioSource>();
        // Always start the AudioSource deactivated
        source.enabled = false;
    }

    /* On each frame update, check if the AudioSource should be activated or deactivated.
     * The logic aims at setting the AudioSource activated status to false once at the start
     * of each scene. This way, no proximity sounds are played when first loading.
     */
	void Update () {
        // The counter keeps growing after the first few frames; the source stays disabled for the
        // first three frames of the object's life.
        ticks++;
        if (ticks > 3)
        {
            // Re-evaluated each frame so that toggling the settings takes effect immediately.
            source.enabled = (itsMusic) ? Settings.Music : Settings.Sound;
        }
	}
}
