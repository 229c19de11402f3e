/*
 * Turns a pivot around its vertical axis as the pointer is dragged, and treats a short tap near
 * the screen centre as a request to open the units selector. Init must supply the pivot before any
 * drag. Drags add up total pointer travel, so a tap after real dragging is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hangar
{
    public class UnitRotation : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
    {
        [SerializeField]
        private float rotateSensitive = 1f;
        [SerializeField]
        private float clickSensitive = 0.05f;

        private Transform place;
        private Vector3 angle;
        private float dragDelta;

        public void Init(Transform place)
        {
            this.place = place;
            angle = Vector3.zero;
            place.localEulerAngles = angle;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Horizontal travel is a fraction of screen width, so with rotateSensitive 1 a
            // full-width swipe turns the pivot by 1 degree.
            float delta = eventData.delta.x / Screen.width;
            dragDelta += Mathf.Abs(delta) + Mathf.Abs(eventData.delta.y / Screen.height);
            angle.y -= delta * rotateSensitive;
            place.localEulerAngles = angle;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragDelta = 0;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            dragDelta = 0;
        }

        private void OnClick()
        {
            Dordevel.UI.ScreenController.Show<UnitsSelector.UnitsSelectorScreen>();
            Dordevel.SoundManager.PlayClick();
            Amplitude.Instance.logEvent("units_click", new Dictionary<string, object>()
            {
                { "from", "camera"}
            });
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The tap must land within 0.3 of the shorter screen side from the centre. On
            // 1920x1080, x = 1200 at mid-height is 240/1080 ≈ 0.22 away and opens the selector,
            // while x = 1400 is 0.41 away and does not.
            if ((((eventData.position - new Vector2(Screen.width, Screen.height) * 0.5f) / Mathf.Min(Screen.width, Screen.height)).magnitude < 0.3f) && dragDelta < clickSensitive)
            {
                OnClick();
            }
        }
    }
}
