using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The shield's visual, shown while the shield is up.
	/// </summary>
	public class ShieldAnimator : MonoBehaviour
	{
		[SerializeField] private GameObject visual;

		public bool IsShowing
		{
			set { visual.SetActive(value); }
		}
	}
}
