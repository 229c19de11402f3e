/*
 * Pools UnitRenderer instances. Get reuses the first inactive one or spawns a new one from the
 * UnitRenderer resource, then shows the named unit on it. Hide clears a pooled renderer and
 * deactivates it for later reuse, or destroys a renderer the pool does not hold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hangar
{
    public static class UnitRendererController
    {
        private static List<UnitRenderer> renderers = new List<UnitRenderer>();

        public static UnitRenderer Get(string name, int skinId = 0)
        {
            var unit = PlayerInfo.Units.Get(name);
            if (unit == null)
            {
                // Names the player has no unit for yield no renderer.
                return null;
            }

            UnitRenderer renderer = null;
            for (int i = 0; i < renderers.Count; i++)
            {
                // Destroyed renderers compare equal to null in Unity. They are dropped, and i is
                // stepped back so the next entry is not skipped.
                if (renderers[i] == null)
                {
                    renderers.RemoveAt(i);
                    i--;
                    continue;
                }

                if (!renderers[i].isActiveAndEnabled)
                {
                    renderer = renderers[i];
                    break;
                }
            }


            if (renderer == null)
            {
                renderer = Object.Instantiate(Resources.Load<UnitRenderer>("UnitRenderer"));
                // New renderers are spaced 50 units apart along x by pool size: with two pooled,
                // the third sits at x = 100.
                renderer.transform.localPosition = Vector3.right * renderers.Count * 50;
                renderers.Add(renderer);
            }

            renderer.gameObject.SetActive(true);
            renderer.Show(unit, skinId);
            return renderer;
        }

        public static void Hide(UnitRenderer renderer)
        {
            if (renderers.Contains(renderer))
            {
                if (renderer.UnitObject != null)
                {
                    Object.Destroy(renderer.UnitObject.gameObject);
                }
                renderer.gameObject.SetActive(false);
                return;
            }
            Object.Destroy(renderer.gameObject);
        }
    }
}
