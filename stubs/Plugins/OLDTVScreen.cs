// Stand-in for the old-TV screen effect's OLDTVScreen (draws nothing).
using UnityEngine;

/// <summary>
/// Settings of a screen noise effect.
/// </summary>
public class OLDTVScreen : MonoBehaviour
{
    public float chromaticAberrationMagnetude;
    public float noiseMagnetude;
    public float staticMagnetude;
}
