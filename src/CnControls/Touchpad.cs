using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	/// <summary>
	/// Drag area: a drag's delta drives its two axes in the frame it arrives, negated while Invert is
	/// set; after that frame, or on letting go, both are back to 0.
	/// </summary>
	public class Touchpad : MonoBehaviour, IDragHandler, IPointerUpHandler
	{
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";
		public bool Invert;

		private VirtualAxis horizontalAxis;
		private VirtualAxis verticalAxis;

		private void OnEnable ()
		{
			horizontalAxis = horizontalAxis ?? new VirtualAxis (HorizontalAxisName);
			verticalAxis = verticalAxis ?? new VirtualAxis (VerticalAxisName);
			CnInputManager.RegisterVirtualAxis (horizontalAxis);
			CnInputManager.RegisterVirtualAxis (verticalAxis);
		}

		private void OnDisable ()
		{
			CnInputManager.UnregisterVirtualAxis (horizontalAxis);
			CnInputManager.UnregisterVirtualAxis (verticalAxis);
		}

		public void OnDrag (PointerEventData eventData)
		{
			float sign = Invert ? -1f : 1f;
			horizontalAxis.Value = sign * eventData.delta.x;
			verticalAxis.Value = sign * eventData.delta.y;
		}

		private void LateUpdate ()
		{
			horizontalAxis.Value = 0f;
			verticalAxis.Value = 0f;
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			horizontalAxis.Value = 0f;
			verticalAxis.Value = 0f;
		}
	}
}
