using UnityEngine;
using Dordevel.UI;
using Hangar.Purchases;

namespace Hangar
{
	/// <summary>
	/// Start of the menu scene: readies the player's data and purchases, opens the bottom bar and
	/// shows a level gained since the last look.
	/// </summary>
	public class HangarController : MonoBehaviour
	{
		private void Start()
		{
			PlayerInfo.PlayerLevel.Init();
			PurchasesManager.Init();
			ScreenController.Show<BottomBar>();
			LevelUp.Show(null);
		}
	}
}
