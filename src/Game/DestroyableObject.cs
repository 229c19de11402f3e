using DG.Tweening;
using Default.Utils;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// базовый класс объетов на карте/арене, по которым можно стрелять
    /// </summary>
    public class DestroyableObject : MonoBehaviour
    {
        /// <summary>
        /// Health at or below this counts as dead, so float leftovers such as 1e-7 HP after
        /// repeated fractional damage do not keep an object alive.
        /// </summary>
        private const float healthMin = 0.000001f;

        /// <summary>
        /// Cтартовые координаты
        /// </summary>
        protected Vector3 initPosition;
        /// <summary>
        /// Cтартовыый угол доворота
        /// </summary>
        protected Vector3 initAngle;

        protected bool initialized;
        protected bool positionInitialized;

        protected bool isActive;

        protected string name;

        /// <summary>
        /// Событие получения урона
        /// target - объект получаетший урон
        /// from - объект нанесший урон
        /// damage - урон
        /// </summary>
        public Event<DestroyableObject, DestroyableObject, float> OnHit = new Event<DestroyableObject, DestroyableObject, float>();
        /// <summary>
        /// Событие восстановления ХП,
        /// target - объект получаетший ХП
        /// from - объект дающий ХП
        /// heal - ХП
        /// </summary>
        public Event<DestroyableObject, DestroyableObject, float> OnHeal = new Event<DestroyableObject, DestroyableObject, float>();
        /// <summary>
        /// Событие смерти
        /// target - объект который умирает
        /// from - объект который убил других
        /// </summary>
        public Event<DestroyableObject, DestroyableObject> OnDie = new Event<DestroyableObject, DestroyableObject>();
        /// <summary>
        /// Событие инциализации объекта (после сбороса очков, полного возобновлеия)
        /// </summary>
        public Event<DestroyableObject> OnInit = new Event<DestroyableObject>();

        /// <summary>
        /// Максимальное количество ХП
        /// </summary>
        [SerializeField]
        protected float maxHealth = 1f;

        /// <summary>
        /// Текущее количество ХП
        /// </summary>
        protected float health = 1f;

        /// <summary>
        /// Команда игрока
        /// </summary>
        protected int team = -1;

        /// <summary>
        /// Cуммарное количество ХП
        /// </summary>
        public float Health => health;
        /// <summary>
        /// Cуммарное количество ХП в процентах [0-1]
        /// </summary>
        public float HealthAmount => health / maxHealth;

        /// <summary>
        /// Живой при наличии ХП да/нет
        /// </summary>
        public bool IsAlive => Health > healthMin;

        /// <summary>
        ///  Объект виден да/нет
        /// </summary>
        public bool IsActive { get { return isActive && IsAlive; } set { isActive = value; } }

        /// <summary>
        /// Принадлежность команде игрока
        /// </summary>
        public int Team => team;

        /// <summary>
        /// Aim point used by homing bullets and by respawn distance checks. Subclasses may move it
        /// off the pivot.
        /// </summary>
        public virtual Vector3 Center => transform.position;

        public string Name => name;

        /// <summary>
        /// Установить текущий объект в определенное место и его стартовое местоположение для возобновляений после ресета активностей
        /// </summary>
        /// <param name="position">позиция</param>
        /// <param name="angle">вращение</param>
        public virtual void Place(Vector3 position, Vector3 angle)
        {
            initPosition = position;
            initAngle = angle;

            transform.position = initPosition;

            // Casts down from one unit above the point, up to 10 units, against layer mask 1 and
            // ignoring triggers. On a miss the object stays at the given point. Only the transform
            // is grounded: initPosition keeps the raw point, and later Init calls return to that
            // point.
            transform.position = Physics.Raycast(initPosition + Vector3.up, Vector3.down, out RaycastHit raycastHit, 10f, 1, QueryTriggerInteraction.Ignore) ? raycastHit.point : initPosition;
            transform.eulerAngles = initAngle;

            // Marks the pose as given, so the first Init keeps it instead of reading the current
            // transform.
            positionInitialized = true;
        }

        public virtual void SetTeam(int teamIndex)
        {
            team = teamIndex;
        }

        public virtual void SetName(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Установить текущий объект в определенное место и его стартовое местоположение для возобновляений после ресета активностей
        /// </summary>
        /// <param name="place">точка с позицией и вращением</param>
        public virtual void Place(Transform place)
        {
            Place(place.position, place.eulerAngles);
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public virtual void Init()
        {
            // The first call records the start pose, unless Place already set it. Later calls move
            // back to that pose. Every call refills health and reactivates before raising OnInit.
            if (initialized)
            {
                transform.position = initPosition;
                transform.eulerAngles = initAngle;
            }
            else
            {
                if (!positionInitialized)
                {
                    initPosition = transform.position;
                    initAngle = transform.eulerAngles;
                }
                initialized = true;
            }
            // Health is refilled from maxHealth, so any change to maxHealth must happen before
            // Init to take effect here.
            health = maxHealth;
            IsActive = true;
            OnInit.Invoke(this);
        }

        /// <summary>
        /// Нанесение урона
        /// </summary>
        /// <param name="damage">урон</param>
        /// <param name="from">объект нанесший урон</param>
        public virtual void Hit(float damage, DestroyableObject from)
        {
            // Dead objects ignore hits, so OnHit and OnDie fire at most once per life.
            if (!IsAlive) return;

            health -= damage;
            // Overkill clamps to zero, so health never goes negative.
            if (!IsAlive)
                health = 0;

            // Reports the requested damage, not the health removed. For example, 50 damage at 10
            // HP reports 50.
            OnHit.Invoke(this, from, damage);

            if (!IsAlive)
            {
                Die(from);
            }
        }

        /// <summary>
        /// Смерть объекта
        /// </summary>
        public virtual void Die(DestroyableObject from)
        {
            OnDie.Invoke(this, from);
        }

        /// <summary>
        /// Восстановление ХП
        /// </summary>
        public virtual void Heal(float heal, DestroyableObject from, bool owerHealth = false)
        {
            // IsActive includes IsAlive, so healing never revives a dead object.
            if (!IsActive) return;
            health += heal;
            // With owerHealth, health may exceed maxHealth, and HealthAmount then goes above 1.
            if (!owerHealth && health > maxHealth)
            {
                health = maxHealth;
            }

            // Like OnHit, this reports the requested amount even when the clamp absorbed part of
            // it.
            OnHeal.Invoke(this, from, heal);
        }

        public Default.Utils.ValuePair<Sprite, string> AdditionInfo { get; set; }
    }
}
