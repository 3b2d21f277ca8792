// Stand-in for MoreMountains Tools (MoreMountains.Tools): MMLayers, MMLists, MMDebug.RayCast and the ReadOnly attribute.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools {
    public static class MMLayers {
        public static bool LayerInLayerMask(int layer, LayerMask layerMask) => (layerMask & (1 << layer)) != 0;
    }

    public static class MMLists {
        public static void Shuffle<T>(IList<T> list) {
            for (int i = list.Count - 1; i > 0; i--) {
                int j = Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }

    public static class MMDebug {
        /// <summary>Casts the ray against the active box colliders of the mask (axis-aligned boxes).</summary>
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false) {
            var dir = rayDirection.normalized;
            // Only the collider is set on the returned hit, so point, distance and normal stay
            // zero. The box offset is ignored, and so are color and drawGizmo. MMDebug.RayCast
            // instead returns the full hit from Physics2D.Raycast and can draw the ray.
            var hit = new RaycastHit2D();
            float best = rayDistance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>()) {
                if (!MMLayers.LayerInLayerMask(box.gameObject.layer, mask)) continue;
                Vector2 center = box.transform.position;
                var scale = box.transform.lossyScale;
                var half = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y)) / 2;
                if (Enter(rayOriginPoint.x, dir.x, center.x - half.x, center.x + half.x, rayOriginPoint.y, dir.y, center.y - half.y, center.y + half.y, out float t) && t <= best) {
                    best = t;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Enter(float ox, float dx, float minX, float maxX, float oy, float dy, float minY, float maxY, out float t) {
            float tMin = 0, tMax = float.PositiveInfinity;
            bool hit = Slab(ox, dx, minX, maxX, ref tMin, ref tMax) && Slab(oy, dy, minY, maxY, ref tMin, ref tMax);
            t = tMin;
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax) {
            if (Mathf.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            tMin = Mathf.Max(tMin, Mathf.Min(a, b));
            tMax = Mathf.Min(tMax, Mathf.Max(a, b));
            return tMin <= tMax;
        }
    }

    public class ReadOnlyAttribute : PropertyAttribute { }
}
