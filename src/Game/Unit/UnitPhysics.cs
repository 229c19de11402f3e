using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// Drives the unit by its control each physics step: control (x, y) moves it along world
	/// (-y, 0, x), the inverse of how TankDuelist steers, at the unit's speed, and turns it that way.
	/// </summary>
	public class UnitPhysics : MonoBehaviour
	{
		[SerializeField] private float speed = 8;

		public Rigidbody Body => GetComponent<Rigidbody>();
		/// <summary>
		/// Scales the speed while an affector slows the unit.
		/// </summary>
		public float SpeedFactor { get; set; } = 1;

		private void FixedUpdate()
		{
			UnitController controller = GetComponent<UnitController>();
			if (!controller.IsActive || controller.Control == null)
			{
				return;
			}
			Vector3 input = controller.Control();
			var direction = new Vector3(-input.y, 0, input.x);
			transform.position += direction * speed * SpeedFactor * Time.fixedDeltaTime;
			if (direction.sqrMagnitude > 0.0001f)
			{
				transform.forward = direction;
			}
		}
	}
}
