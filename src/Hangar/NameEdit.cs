/*
 * Edits the player's nickname: the field starts with the stored name cut to 11 characters, OnEdit
 * warns while the text is under 3 characters, and OnEditEnd saves only names of 3 to 11
 * characters.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar
{
	public class NameEdit : MonoBehaviour
	{
		[SerializeField] private InputField inputField;
		[SerializeField] private Text warningText;

		private void Start()
		{
			if (PlayerInfo.PlayerStatistics.Name.Length > 11)
				inputField.text = PlayerInfo.PlayerStatistics.Name.Substring(0, 11);
			else inputField.text = PlayerInfo.PlayerStatistics.Name;

			OnEdit();
		}

		public void OnEdit()
		{
			if (inputField.text.Length < 3)
			{
				warningText.text = Localizator.s("warning_short_name");
				warningText.gameObject.SetActive(true);
			}
			else
			{
				warningText.gameObject.SetActive(false);
			}
		}

		public void OnEditEnd()
		{
			// A 2-character or 12-character entry is dropped silently, and the stored name stays
			// unchanged.
			if (inputField.text.Length > 2 && inputField.text.Length < 12)
			{
				PlayerInfo.PlayerStatistics.Name = inputField.text;
				Amplitude.Instance.logEvent("nick_changed");
			}
		}
	}
}
