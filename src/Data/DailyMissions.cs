using Default.Utils;

namespace Data
{
	/// <summary>
	/// The daily missions. This game holds none, so every one of them counts as claimed.
	/// </summary>
	public class DailyMissions
	{
		public static DailyMissions Instance { get; } = new DailyMissions();

		public readonly Event<int> OnMissionChanged = new Event<int>();

		public bool IsAllMissionClaimed => true;
	}
}
