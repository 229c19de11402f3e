/*
 * Wraps an optional ElementAnimator. Every show and hide call is passed to the animator when one
 * exists; otherwise the game object is simply switched on or off. Init must run first for the
 * animator to be found.
 */
using UnityEngine;

namespace Hangar
{
	public class AnimatorHolder : MonoBehaviour
	{

		protected ElementAnimator animator;

		public virtual void Init()
		{
			// The animator found first is kept, so calling Init again only re-initialises that
			// same animator.
			if (animator == null)
			{
				animator = GetComponent<ElementAnimator>();
			}
			if (animator != null)
			{
				animator.Init(false);
			}
		}

		public virtual void Show()
		{
			if (animator != null)
			{
				animator.Show();
			}
			else
			{
				gameObject.SetActive(true);
			}
		}

		public virtual void InstantShow()
		{
			if (animator != null)
			{
				animator.InstantShow();
			}
			else
			{
				gameObject.SetActive(true);
			}
		}

		public virtual void Hide()
		{
			if (animator != null)
			{
				animator.Hide();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		public virtual void InstantHide()
		{
			if (animator != null)
			{
				animator.InstantHide();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

	}
}
