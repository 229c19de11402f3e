using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// The unit's body on the map: its health by the unit's level, its aim point at the hull, the
	/// control that drives it, and the cover it stands in.
	/// </summary>
	public class UnitController : DestroyableObject
	{
		/// <summary>
		/// Triggers on this layer are cover: a unit inside is hidden from enemies outside it.
		/// </summary>
		public const int HideLayer = 11;

		[SerializeField] private Transform hull;

		private readonly HashSet<Collider> hideColliders = new HashSet<Collider>();

		public Func<Vector3> Control { get; private set; }
		public HashSet<Collider> HideColliders => hideColliders;
		public bool IsVisible => hideColliders.Count == 0;
		public override Vector3 Center => hull.position;

		public void SetControl(Func<Vector3> control)
		{
			Control = control;
		}

		public override void Init()
		{
			UnitObject unit = GetComponent<UnitObject>();
			maxHealth = unit.Info.GetHealth(unit.Level);
			base.Init();
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.layer == HideLayer)
			{
				hideColliders.Add(other);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			hideColliders.Remove(other);
		}
	}
}
