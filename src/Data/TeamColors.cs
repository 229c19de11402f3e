/*
 * Loads the TeamColors resource on each call and returns the friendly colour for true and the
 * enemy colour for false.
 */
using UnityEngine;

namespace Data
{
	public class TeamColors : ScriptableObject
	{
		[SerializeField] private Color friendly;
		[SerializeField] private Color enemy;

		public static Color GetColor(bool friendly)
		{
			TeamColors colors = Resources.Load<TeamColors>("TeamColors");
			return friendly ? colors.friendly : colors.enemy;
		}
	}
}
