using System.Collections.Generic;

namespace CnControls
{
	/// <summary>
	/// Virtual axes by name. Controls register theirs while enabled; several may share one name, and
	/// the name reads the sum of their values, 0 when nobody registered it.
	/// </summary>
	public static class CnInputManager
	{
		private static readonly Dictionary<string, List<VirtualAxis>> axes = new Dictionary<string, List<VirtualAxis>> ();

		public static float GetAxis (string axisName)
		{
			List<VirtualAxis> registered;
			float sum = 0f;
			if (axes.TryGetValue (axisName, out registered))
			{
				foreach (VirtualAxis axis in registered)
				{
					sum += axis.Value;
				}
			}
			return sum;
		}

		public static void RegisterVirtualAxis (VirtualAxis axis)
		{
			List<VirtualAxis> registered;
			if (!axes.TryGetValue (axis.Name, out registered))
			{
				registered = axes[axis.Name] = new List<VirtualAxis> ();
			}
			registered.Add (axis);
		}

		public static void UnregisterVirtualAxis (VirtualAxis axis)
		{
			List<VirtualAxis> registered;
			if (axes.TryGetValue (axis.Name, out registered))
			{
				registered.Remove (axis);
			}
		}
	}
}
