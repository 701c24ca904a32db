using UnityEngine;

namespace CnControls
{
	/// <summary>
	/// One button of a Dpad: pressing it gives its axis AxisMultiplier until the same pointer lets go.
	/// </summary>
	public class DpadAxis : MonoBehaviour
	{
		public string AxisName;
		public float AxisMultiplier;

		public RectTransform RectTransform { get; private set; }
		private VirtualAxis virtualAxis;
		private int lastFingerId;

		private void Awake ()
		{
			RectTransform = GetComponent<RectTransform> ();
		}

		private void OnEnable ()
		{
			virtualAxis = virtualAxis ?? new VirtualAxis (AxisName);
			lastFingerId = -1;
			CnInputManager.RegisterVirtualAxis (virtualAxis);
		}

		private void OnDisable ()
		{
			CnInputManager.UnregisterVirtualAxis (virtualAxis);
		}

		public void Press (Vector2 screenPoint, Camera eventCamera, int pointerId)
		{
			virtualAxis.Value = AxisMultiplier;
			lastFingerId = pointerId;
		}

		public void TryRelease (int pointerId)
		{
			if (lastFingerId == pointerId)
			{
				virtualAxis.Value = 0f;
				lastFingerId = -1;
			}
		}
	}
}
