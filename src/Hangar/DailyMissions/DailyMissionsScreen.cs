using Dordevel.UI;

namespace Hangar.DailyMissions
{
	/// <summary>
	/// The daily missions screen. This game holds no missions to list on it.
	/// </summary>
	public class DailyMissionsScreen : AbstractScreen
	{
	}
}
