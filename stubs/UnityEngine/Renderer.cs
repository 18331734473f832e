// Stand-in for Unity's Renderer, SpriteRenderer and MeshRenderer: they hold state and draw nothing.
namespace UnityEngine
{
    /// <summary>
    /// Draws its object; here it keeps whether it is enabled and its material.
    /// </summary>
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// The renderer's own material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if ((object)m_Material == null) m_Material = (Material)System.Activator.CreateInstance(typeof(Material), true);
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    /// <summary>
    /// Draws a sprite, tinted by color.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }
}
