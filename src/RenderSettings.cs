/*
 * Each frame switches a TV-style distortion on only in the scene named plains obelisks while
 * Flags.PoliceChase is set, scaling its strengths from the static FuzzerIntensity.
 */
using UnityEngine;

public class RenderSettings : MonoBehaviour {

    public OLDTVScreen tvScreen;
    public OLDTVTube tvTube;

    public static bool ShowFuzzer;
    public static float FuzzerIntensity;

	// Use this for initialization
	void Start ()
    {
        DontDestroyOnLoad(gameObject);
    }
	
	// Update is called once per frame
	void Update ()
    {
        ShowFuzzer = Application.loadedLevelName.ToLower() == "plains obelisks" && Flags.PoliceChase;
        tvTube.enabled = tvScreen.enabled = ShowFuzzer;

        // Intensity 10 gives aberration and noise 1, static 0.5 and distortion -1.
        tvScreen.chromaticAberrationMagnetude = FuzzerIntensity * 0.1f;
        tvScreen.noiseMagnetude = FuzzerIntensity * 0.1f;
        tvScreen.staticMagnetude = FuzzerIntensity * 0.05f;
        tvTube.radialDistortion = -FuzzerIntensity * 0.1f;
	}
}
