/*
 * A tooltip singleton: the static Show finds or loads the instance, places the bubble at a
 * position plus an offset scaled by the canvas, anchors it by the chosen pivot and scales it in.
 * It closes on the first key or click after a short delay, checked in Update, or through
 * HideStatic, and it deactivates once the scale-out finishes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar
{
	public class NotePopup : MonoBehaviour
	{
		[SerializeField] private Canvas canvas;
		[SerializeField] private Text message;
		[SerializeField] private RectTransform field;
		[SerializeField] private RectTransform arrow;
		[SerializeField] private float maxWidth;

		[SerializeField] private Vector3 testOffset;

		private static NotePopup instance;

		private Tween showTween;

		private bool isActive;
		private float hideDelay;

		private static void Init()
		{
			if (instance != null)
				return;

			instance = FindObjectOfType<NotePopup>();

			if (instance == null)
				instance = Instantiate(Resources.Load<NotePopup>("NotePopup"));
		}

		public static void Show(Vector3 position, Vector3 offset, Allow allow, string message)
		{
			Init();
			instance.ShowMessage(position, offset, allow, message);
		}

		private void ShowMessage(Vector3 position, Vector3 offset, Allow allow, string message)
		{
			gameObject.SetActive(true);

			SetAllow(allow);

			// Offsets are multiplied by the canvas scale factor: an offset of (10, 0) at scale 2
			// moves the bubble by 20.
			field.position = position + (offset + testOffset) * canvas.scaleFactor;

			this.message.text = message;

			// The text's preferred size may not match the new text in the same frame, so the size
			// is applied now and again one frame later.
			StartCoroutine(ResizeFieldRoutine());

			field.localScale = Vector3.zero;

			isActive = true;
			// The 0.1 s delay keeps any input in the first moments from closing the note.
			hideDelay = 0.1f;

			if (showTween != null)
				showTween.Kill();
			showTween = field.DOScale(1, 0.15f);
		}

		private IEnumerator ResizeFieldRoutine()
		{
			ResizeField();
			yield return null;
			ResizeField();
		}

		private void ResizeField()
		{
			float textWidth = message.preferredWidth;
			float textHeight = message.preferredHeight;

			// The line count is estimated from the unwrapped width: text 500 wide with maxWidth
			// 200 gives 3 lines, so the field takes maxWidth, while a single line keeps the text
			// width; the height adds 60.
			int lines = Mathf.CeilToInt(textWidth / maxWidth);

			var sizeDelta = new Vector2((lines > 1 ? maxWidth : textWidth), textHeight + 60);
			field.sizeDelta = sizeDelta;

		}

		private void SetAllow(Allow allow)
		{
			// The pivot decides which point of the bubble sits at the target position: LeftTop
			// puts its top-left corner there, so the bubble extends right and down.
			switch (allow)
			{
				case Allow.Center:
					field.pivot = new Vector2(0.5f, 0.5f);
					break;
				case Allow.LeftTop:
					field.pivot = new Vector2(0f, 1);
					break;
				case Allow.RightTop:
					field.pivot = new Vector2(1f, 1f);
					break;
				case Allow.LeftBottom:
					field.pivot = new Vector2(0f, 0f);
					break;
				case Allow.RightBottom:
					field.pivot = new Vector2(1f, 0f);
					break;
				case Allow.LeftCenter:
					field.pivot = new Vector2(0f, 0.5f);
					break;
				case Allow.RightCenter:
					field.pivot = new Vector2(1f, 0.5f);
					break;
				case Allow.CenterTop:
					field.pivot = new Vector2(0.5f, 1);
					break;
				case Allow.CenterBottom:
					field.pivot = new Vector2(0.5f, 0);
					break;
			}
		}

		private void OnDestroy()
		{
			// Clearing the static makes the next Show find or load a new instance after this one
			// is destroyed.
			instance = null;
		}

		private void Hide()
		{
			isActive = false;
			if (showTween != null)
				showTween.Kill();
			showTween = field.DOScale(0, 0.15f);
			showTween.onComplete = () => { gameObject.SetActive(false); };
		}

		private void Update()
		{
			if (!isActive)
				return;

			// Unscaled time lets the delay run out even when timeScale is zero.
			hideDelay -= Time.unscaledDeltaTime;

			if (hideDelay <= 0 && Input.anyKeyDown)
			{
				Hide();
			}
		}

		public static void HideStatic()
		{
			if (instance != null)
				instance.Hide();
		}

		public enum Allow
		{
			Center,
			LeftTop,
			RightTop,
			LeftBottom,
			RightBottom,
			LeftCenter,
			RightCenter,
			CenterTop,
			CenterBottom
		}
	}
}
