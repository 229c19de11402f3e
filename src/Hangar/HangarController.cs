using UnityEngine;
using Dordevel.UI;
using Hangar.Purchases;

namespace Hangar
{
	/// <summary>
	/// Start of the menu scene: readies the player's data and purchases, shows a level gained since
	/// the last look, granting its rewards, then opens the bottom bar.
	/// </summary>
	public class HangarController : MonoBehaviour
	{
		private void Start()
		{
			PlayerInfo.PlayerLevel.Init();
			PurchasesManager.Init();
			LevelUp.Show(null);
			ScreenController.Show<BottomBar>();
		}
	}
}
