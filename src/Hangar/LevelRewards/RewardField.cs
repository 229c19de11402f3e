using UnityEngine;

namespace Hangar.LevelRewards
{
	/// <summary>
	/// Shows one level reward. Each kind of reward has its own field, which fills in Refresh.
	/// </summary>
	public class RewardField : MonoBehaviour
	{
		public void Show(Data.LevelReward reward)
		{
			Refresh(reward);
			gameObject.SetActive(true);
		}

		protected virtual void Refresh(Data.LevelReward reward)
		{
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
