using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// Bounds of the renderers of an object hierarchy.
    /// </summary>
    public static class RenderersBounds
    {
        /// <summary>
        /// The box holding every renderer under the root, the root included, with its centre
        /// relative to the root's position. Empty at the root's position when there is no
        /// renderer.
        /// </summary>
        public static Bounds MaximumBounds(this GameObject root)
        {
            Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
            Bounds bounds = new Bounds(root.transform.position, Vector3.zero);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (i == 0)
                {
                    bounds = renderers[i].bounds;
                }
                else
                {
                    bounds.Encapsulate(renderers[i].bounds);
                }
            }

            bounds.center -= root.transform.position;
            return bounds;
        }
    }
}
