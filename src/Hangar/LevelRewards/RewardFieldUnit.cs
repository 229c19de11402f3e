/*
 * Shows a unit reward as a rendered texture of the unit, taken from UnitRendererController and
 * handed back to it on the next refresh and on Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

namespace Hangar.LevelRewards
{
	public class RewardFieldUnit : RewardField
	{
		[SerializeField] private RawImage icon;
		[SerializeField] private Text name;

		private UnitRenderer renderer;

		protected override void Refresh(Data.LevelReward reward)
		{
			// Returns the previous renderer before taking a new one, so repeated refreshes don't
			// keep old renderers in use.
			if(renderer != null)
				UnitRendererController.Hide(renderer);

			PlayerInfo.Units.Unit unit;
			int level;
			reward.GetUnit(out unit, out level);

			renderer = UnitRendererController.Get(unit.Name);

			icon.texture = renderer.Texture;
			// Keeps the icon's height and scales its width to the texture's aspect: a height of
			// 100 with a 256x128 texture gives a width of 200.
			icon.rectTransform.sizeDelta = new Vector2((icon.rectTransform.sizeDelta.y / renderer.Texture.height) * renderer.Texture.width, icon.rectTransform.sizeDelta.y);

			if (name)
				name.text = Localizator.s(unit.Name);
		}

		public override void Hide()
		{
			if (renderer != null)
				UnitRendererController.Hide(renderer);
			renderer = null;
			base.Hide();
		}
	}
}
