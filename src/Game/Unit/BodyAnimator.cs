using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The unit's body animation, which the hangar's preview removes. Nothing is drawn here, so it
	/// holds no motion of its own.
	/// </summary>
	public class BodyAnimator : MonoBehaviour
	{
	}
}
