using System;
using UnityEngine;

namespace Hangar
{
	/// <summary>
	/// The hangar's camera, moved to the position set for each view.
	/// </summary>
	public class HangarCamera : MonoBehaviour
	{
		public enum CameraPositionType
		{
			HalfRight
		}

		[Serializable]
		public class CameraPosition
		{
			public CameraPositionType Type;
			public Vector3 Position;
			public Vector3 Angle;
		}

		public CameraPosition[] Positions;

		public void MovePosition(CameraPositionType type)
		{
			CameraPosition target = Array.Find(Positions, position => position.Type == type);
			transform.position = target.Position;
			transform.eulerAngles = target.Angle;
		}
	}
}
