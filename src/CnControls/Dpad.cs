/*
 * Turns presses on a set of rectangular regions into axis input: a pointer press is passed to
 * every region containing its screen point, and release goes to every region, which decides by
 * pointer id.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls {
	public class Dpad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

		public DpadAxis[] DpadAxis;

		public Camera CurrentEventCamera { get; set; }

		public void OnPointerDown(PointerEventData eventData)
		{
			// Keeps the last known camera when the event carries none, so the hit test below still
			// has one.
			CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;

			foreach(var axis in DpadAxis) {
				if(RectTransformUtility.RectangleContainsScreenPoint(axis.RectTransform, eventData.position, CurrentEventCamera)) {
					axis.Press(eventData.position, CurrentEventCamera, eventData.pointerId);
				}
			}

        }

        public void OnPointerUp(PointerEventData eventData)
		{
			foreach(var axis in DpadAxis) {
				axis.TryRelease(eventData.pointerId);
            }
		}

	}
}
