/*
 * Marks one point on a horizontal track: Show places it at the given x with y zero, writes the
 * value and activates it, and Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hangar.LevelRewards
{
	public class RewardPoint : MonoBehaviour
	{
		[SerializeField] private RectTransform myTransform;
		[SerializeField] private Text value;

		/// <summary>
		/// Returns the serialized rect, not the component's own transform lookup.
		/// </summary>
		public RectTransform transfrom { get { return myTransform; } }
		public void Show(float position, int value)
		{
			myTransform.anchoredPosition = new Vector2(position, 0);
			this.value.text = value.ToString();
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
