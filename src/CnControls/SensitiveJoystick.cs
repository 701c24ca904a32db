/*
 * Reshapes a simple joystick's output through a curve after each drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class SensitiveJoystick:SimpleJoystick
	{
		public AnimationCurve SensitivityCurve = new AnimationCurve (new Keyframe (0, 0, 1, 1), new Keyframe (1, 1, 1, 1));
		public override void OnDrag (PointerEventData eventData)
		{
			base.OnDrag (eventData);
			float prevH = HorizintalAxis.Value, prevV = VerticalAxis.Value;
			// The curve is applied to the magnitude and the sign is restored, so it is mirrored
			// for negatives: -0.5 becomes -Evaluate(0.5).
			float signH = Mathf.Sign (prevH), signV = Mathf.Sign (prevV);
			HorizintalAxis.Value = signH * SensitivityCurve.Evaluate (signH * prevH);
			VerticalAxis.Value = signV * SensitivityCurve.Evaluate (signV * prevV);
		}
	}
}
