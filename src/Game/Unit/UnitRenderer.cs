using UnityEngine;

namespace Game.Unit
{
	/// <summary>
	/// Turns the unit's renderers on or off, and paints them in a skin.
	/// </summary>
	public class UnitRenderer : MonoBehaviour
	{
		[SerializeField] private Material[] skins = new Material[0];

		private Renderer[] Renderers => GetComponentsInChildren<Renderer>(true);

		public void Show()
		{
			SetInvisible(false);
		}

		/// <summary>
		/// The unit goes at once; this game has no fade-out.
		/// </summary>
		public void Hide(float fade)
		{
			SetInvisible(true);
		}

		public void SetInvisible(bool invisible)
		{
			foreach (Renderer renderer in Renderers)
			{
				renderer.enabled = !invisible;
			}
		}

		public void SetSkin(int skinId)
		{
			if (skinId < skins.Length)
			{
				foreach (Renderer renderer in Renderers)
				{
					renderer.sharedMaterial = skins[skinId];
				}
			}
		}
	}
}
