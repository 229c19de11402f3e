/*
 * A timed shield that scrolls its texture, colours itself by whether it shares the player's team,
 * and dies when its time or its health runs out. The five-argument Init sets max health, lifetime
 * and sender, places the shield, then runs the parameterless Init. That Init copies the renderer's
 * material before colouring it and resets health.
 */
using UnityEngine;
using Game.Unit;

namespace Game
{
    public class ShieldObject : DestroyableObject
    {
        [SerializeField] private Vector2 animationSpeed;
        [SerializeField] private Color friendlyColor;
        [SerializeField] private Color enemyColor;

        private Material animatedMaterial;

        private Vector2 materialOffset = Vector2.zero;

        private float time;

        private UnitObject sender;

        public override void Init()
        {
            // Reading material gives this object its own copy of the material, which Die destroys.
            animatedMaterial = GetComponentInChildren<MeshRenderer>().material;
            // Team is read at this point, so it has to be set before Init runs.
            animatedMaterial.SetColor("_Color", Team == GameInfo.PlayerUnit.UnitController.Team ? friendlyColor : enemyColor);
            animatedMaterial.SetColor("_EmmissiveColor", Team == GameInfo.PlayerUnit.UnitController.Team ? friendlyColor : enemyColor);

            base.Init();
        }

        public void Init(Vector3 position, Vector3 angle, float health, float time, UnitObject sender)
        {
            maxHealth = health;
            this.time = time;
            this.sender = sender;

            // Place runs before Init, so the first Init keeps the placed position as the start
            // position instead of the current transform.
            Place(position, angle);
            Init();
        }

        private void Update()
        {
            materialOffset += animationSpeed * Time.deltaTime;
            animatedMaterial.mainTextureOffset = materialOffset;

            time -= Time.deltaTime;
            // Time keeps counting down; the IsActive check stops a shield already at zero health
            // from dying again here.
            if (IsActive && time < 0)
            {
                Die(null);
            }
        }

        public override void Die(DestroyableObject from)
        {
            // The copied material is destroyed explicitly, because destroying the object does not
            // free it.
            Destroy(animatedMaterial);
            base.Die(from);
            Destroy(gameObject);
        }
    }
}
