using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	/// <summary>
	/// On-screen stick: the pointer's offset from the stick's centre over MovementRange, at most 1
	/// long, drives its two axes; letting go puts both back to 0.
	/// </summary>
	public class SimpleJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler
	{
		public float MovementRange = 50f;
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";

		protected VirtualAxis HorizintalAxis;
		protected VirtualAxis VerticalAxis;

		private void OnEnable ()
		{
			HorizintalAxis = HorizintalAxis ?? new VirtualAxis (HorizontalAxisName);
			VerticalAxis = VerticalAxis ?? new VirtualAxis (VerticalAxisName);
			CnInputManager.RegisterVirtualAxis (HorizintalAxis);
			CnInputManager.RegisterVirtualAxis (VerticalAxis);
		}

		private void OnDisable ()
		{
			CnInputManager.UnregisterVirtualAxis (HorizintalAxis);
			CnInputManager.UnregisterVirtualAxis (VerticalAxis);
		}

		public virtual void OnDrag (PointerEventData eventData)
		{
			Vector2 offset = Vector2.ClampMagnitude ((eventData.position - (Vector2)transform.position) / MovementRange, 1f);
			HorizintalAxis.Value = offset.x;
			VerticalAxis.Value = offset.y;
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			HorizintalAxis.Value = 0f;
			VerticalAxis.Value = 0f;
		}
	}
}
