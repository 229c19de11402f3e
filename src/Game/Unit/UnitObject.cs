using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// A unit on the map: the root of a unit's prefab, holding its parts.
	/// </summary>
	public class UnitObject : MonoBehaviour
	{
		[SerializeField] private UnitParams unitParams = new UnitParams();

		public UnitController UnitController => GetComponent<UnitController>();
		public WeaponController WeaponController => GetComponent<WeaponController>();
		public UnitRenderer UnitRenderer => GetComponent<UnitRenderer>();
		public UnitPhysics UnitPhysics => GetComponent<UnitPhysics>();
		public UnitParams Params => unitParams;
		public Data.UnitInfo Info { get; private set; }
		public int Level { get; private set; }

		public Weapon GetWeapon(Weapon.Purpose purpose)
		{
			return WeaponController.Weapons[purpose];
		}

		/// <summary>
		/// Instantiates the unit's prefab under the given name, at its level and in its skin.
		/// </summary>
		public static UnitObject Create(UnitCreateParams createParams)
		{
			UnitObject unit = Instantiate(createParams.Info.Prefab);
			unit.name = createParams.Name;
			unit.Info = createParams.Info;
			unit.Level = createParams.Level;
			unit.UnitRenderer.SetSkin(createParams.SkinId);
			return unit;
		}
	}
}
