using DG.Tweening;
using UnityEngine;

namespace Hangar
{
	/// <summary>
	/// Pops an element in and out: it grows from nothing on Show and shrinks away on Hide.
	/// </summary>
	public class ElementAnimator : MonoBehaviour
	{
		private const float duration = 0.2f;

		private Tween tween;

		/// <summary>
		/// Sets the element shown or hidden at once.
		/// </summary>
		public void Init(bool shown)
		{
			if (shown)
				InstantShow();
			else
				InstantHide();
		}

		public void Show()
		{
			tween?.Kill();
			gameObject.SetActive(true);
			tween = transform.DOScale(1, duration);
		}

		public void Hide()
		{
			tween?.Kill();
			tween = transform.DOScale(0, duration);
			tween.onComplete = () => gameObject.SetActive(false);
		}

		public void InstantShow()
		{
			tween?.Kill();
			transform.localScale = Vector3.one;
			gameObject.SetActive(true);
		}

		public void InstantHide()
		{
			tween?.Kill();
			transform.localScale = Vector3.zero;
			gameObject.SetActive(false);
		}
	}
}
