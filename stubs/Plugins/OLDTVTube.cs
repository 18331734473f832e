// Stand-in for the old-TV screen effect's OLDTVTube (draws nothing).
using UnityEngine;

/// <summary>
/// Settings of a curved-tube distortion effect.
/// </summary>
public class OLDTVTube : MonoBehaviour
{
    public float radialDistortion;
}
