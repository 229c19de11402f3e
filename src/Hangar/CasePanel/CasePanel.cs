using System;
using System.Collections.Generic;
using Default.Utils;
using Dordevel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar.CasePanel
{
	/// <summary>
	/// The player's cases, a row each: the case's icon (the row's Image) and the time left until it
	/// opens. A row's button opens the boost popup for its case, which refreshes the panel when the
	/// case becomes openable.
	/// </summary>
	public class CasePanel : AnimatorHolder
	{
		[SerializeField] private List<Timer> rows;

		public override void Show()
		{
			Refresh();
			base.Show();
		}

		public override void InstantShow()
		{
			Refresh();
			base.InstantShow();
		}

		private void Refresh()
		{
			List<PlayerInfo.PlayerCases.CaseRow> cases = PlayerInfo.PlayerCases.Cases;
			for (int i = 0; i < cases.Count; i++)
			{
				Timer row = rows.GetElementOrClone(i);
				row.gameObject.SetActive(true);
				row.GetComponent<Image>().sprite = Data.CaseList.GetCase(cases[i].CaseID).Icon;
				row.Show(cases[i].OpenAt);
			}
			for (int i = cases.Count; i < rows.Count; i++)
			{
				rows[i].gameObject.SetActive(false);
			}
		}

		public void Open(int index)
		{
			ScreenController.Show<CaseBoost>(new object[]
			{
				PlayerInfo.PlayerCases.Cases[index],
				new Action<PlayerInfo.PlayerCases.CaseRow>(row => Refresh())
			});
		}
	}
}
