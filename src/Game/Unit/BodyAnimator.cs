using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The unit's body animation; the hangar's preview removes it so the unit stands still.
	/// </summary>
	public class BodyAnimator : MonoBehaviour
	{
	}
}
