/*
 * Builds an inert display copy of a unit under a pivot, for a camera to draw into its own render
 * texture. Show replaces any previous copy, strips physics and body animation, and disables
 * control and weapons. It also paints locked skins with a single material. Rotate then turns the
 * pivot around its vertical axis.
 */
using Game.Unit;
using UnityEngine;

namespace Hangar
{
    public class UnitRenderer : MonoBehaviour
    {
        [SerializeField]
        private Transform unitPosition;
        [SerializeField]
        private new Camera camera;
        [SerializeField]
        private Material lockedMaterial;

        private Vector3 angle;
        private UnitObject unitObject;
        public UnitObject UnitObject => unitObject;

        private RenderTexture texture;
        public RenderTexture Texture => texture;

        public void Show(PlayerInfo.Units.Unit unit, int skinId = 0)
        {
            if (unitObject != null)
            {
                Destroy(unitObject.gameObject);
            }

            // Every Show starts the pivot at a yaw of 180 degrees, which Rotate then offsets.
            angle.y = 180;
            unitPosition.transform.localEulerAngles = angle;
            // A skin id outside 0 to SkinsCount-1 builds skin 0 in the locked look: with 3 skins,
            // id 3 or -1 gives skin 0 painted with lockedMaterial.
            bool unlocked = skinId >= 0 && skinId < unit.Info.SkinsCount;
            unitObject = UnitObject.Create(new UnitCreateParams("UnitUpgrade", unit.Info, unit.Level, unlocked ? skinId : 0));
            Destroy(unitObject.UnitPhysics.Body);
            Destroy(unitObject.UnitPhysics);
            Destroy(unitObject.GetComponentInChildren<BodyAnimator>());
            unitObject.UnitController.IsActive = false;
            unitObject.WeaponController.enabled = false;
            unitObject.transform.SetParent(unitPosition);
            unitObject.transform.localPosition = Vector3.zero;
            unitObject.transform.localEulerAngles = Vector3.zero;
            unitObject.transform.localScale = Vector3.one;
            unitObject.UnitRenderer.SetInvisible(false);
            Default.Utils.Utils.SetLayer(unitObject.gameObject, 15);

            if (!unlocked)
            {
                var renderers = unitObject.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    // Particle objects are switched off rather than repainted.
                    if (renderers[i].GetComponent<ParticleSystem>() != null)
                    {
                        renderers[i].gameObject.SetActive(false);
                        continue;
                    }

                    // Every material slot of the renderer gets the locked material, and the slot
                    // count stays the same.
                    var materials = new Material[renderers[i].materials.Length];
                    for (int j = 0; j < materials.Length; j++)
                    {
                        materials[j] = lockedMaterial;
                    }
                    renderers[i].materials = materials;
                }
            }

            // The first Show copies the settings of the camera's assigned texture into a new
            // texture owned by this renderer. Later calls reuse it, so each renderer keeps its own
            // image.
            if (texture == null)
            {
                texture = new RenderTexture(camera.targetTexture);
                camera.targetTexture = texture;
            }
        }

        public void Rotate(float angle)
        {
            // Subtracts the given angle from the yaw: after Show, Rotate(30) leaves the pivot at
            // 150 degrees.
            this.angle.y -= angle;
            unitPosition.transform.localEulerAngles = this.angle;
        }
    }
}
