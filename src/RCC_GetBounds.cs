/*
 * Returns the center of one box that encloses every renderer under the given transform, leaving
 * out trail and particle renderers.
 */
using UnityEngine;

public class RCC_GetBounds : MonoBehaviour {

    public static Vector3 GetBoundsCenter(Transform obj)
    {
        Renderer[] renders = obj.GetComponentsInChildren<Renderer>();
        Bounds bounds = new Bounds();
        bool first = false;

        foreach (Renderer child in renders)
        {
            if (!(child is TrailRenderer) && !(child is ParticleRenderer) && !(child is ParticleSystemRenderer))
            {
                if (!first)
                {
                    first = true;
                    bounds = child.bounds;
                }
                else
                {
                    bounds.Encapsulate(child.bounds);
                }

            }
        }

        // If no renderer qualifies, the default Bounds is never replaced, so the zero vector is
        // returned.
        return bounds.center;
    }
}
