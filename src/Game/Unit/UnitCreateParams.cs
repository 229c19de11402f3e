using Data;

namespace Game.Unit
{
	/// <summary>
	/// What UnitObject.Create makes: the object's name, the unit, its level and its skin.
	/// </summary>
	public class UnitCreateParams
	{
		public readonly string Name;
		public readonly UnitInfo Info;
		public readonly int Level;
		public readonly int SkinId;

		public UnitCreateParams(string name, UnitInfo info, int level, int skinId)
		{
			Name = name;
			Info = info;
			Level = level;
			SkinId = skinId;
		}
	}
}
