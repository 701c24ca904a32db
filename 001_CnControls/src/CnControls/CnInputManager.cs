using System.Collections.Generic;

namespace CnControls
{
	/// <summary>
	/// Virtual axes by name. Controls register theirs while enabled; an axis nobody registered reads 0.
	/// </summary>
	public static class CnInputManager
	{
		private static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis> ();

		public static float GetAxis (string axisName)
		{
			VirtualAxis axis;
			return axes.TryGetValue (axisName, out axis) ? axis.Value : 0f;
		}

		public static void RegisterVirtualAxis (VirtualAxis axis)
		{
			axes[axis.Name] = axis;
		}

		public static void UnregisterVirtualAxis (VirtualAxis axis)
		{
			VirtualAxis registered;
			if (axes.TryGetValue (axis.Name, out registered) && registered == axis)
			{
				axes.Remove (axis.Name);
			}
		}
	}
}
