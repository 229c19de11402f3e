/*
 * Hands out bot names that have not been given since the last Reset and never match the player's
 * name. Each candidate comes either from the name generator or from the loaded "BotNames" list.
 */
using System.Collections.Generic;
using Default.Utils;
using Random = UnityEngine.Random;

namespace Game.AI
{
	public static class BotNames
	{
		private static readonly List<string> gotten = new List<string>();

		public static void Reset()
		{
			gotten.Clear();
		}

		public static string GetName()
		{
			string str;

			string[] names = NameGenerator.LoadNames("BotNames");

			do
			{
				// The chance of a generated name is 0.9 with no games started and falls toward
				// 0.3. For example, 2 starts give 0.3 + 0.6/3 = 0.5. The loop ends only on a name
				// that is neither the player's nor already handed out.
				if (names == null || Random.value < 0.3f + 0.6f / (PlayerInfo.PlayerStatistics.Get(PlayerInfo.PlayerStatistics.ParamType.GameStart) + 1))
					str = NameGenerator.GetName();
				else
					str = names[Random.Range(0, names.Length)];
			}
			while (str == PlayerInfo.PlayerStatistics.Name || gotten.Contains(str));
			gotten.Add(str);

			return str;
		}
	}
}
