// Stand-in for Unity's UnityEngine.Camera (orthographic only; renders nothing).
namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera centred on its transform's position.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Half the view's height in world units.
        /// </summary>
        public float orthographicSize = 90f;

        /// <summary>
        /// Where Render draws; null for the screen.
        /// </summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Renders nothing; a stand-in has no image to draw.
        /// </summary>
        public void Render()
        {
        }

        /// <summary>
        /// Maps screen pixels (origin bottom left) to world units: the screen's centre falls on the
        /// camera's position, and the screen's height spans twice orthographicSize. The result's z
        /// is the camera's z plus the input's z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 origin = transform.position;
            return new Vector3(
                origin.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                origin.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                origin.z + position.z);
        }
    }
}
