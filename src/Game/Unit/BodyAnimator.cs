using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// Leans the unit's body back as the unit moves, up to maxLean degrees at full speed.
	/// </summary>
	public class BodyAnimator : MonoBehaviour
	{
		[SerializeField] private Transform body;
		[SerializeField] private float maxLean = 5;
		[SerializeField] private float fullSpeed = 8;

		private Vector3 lastPosition;

		private void LateUpdate()
		{
			float speed = (transform.position - lastPosition).magnitude / Time.deltaTime;
			lastPosition = transform.position;
			body.localEulerAngles = new Vector3(-maxLean * Mathf.Min(speed / fullSpeed, 1), 0, 0);
		}
	}
}
