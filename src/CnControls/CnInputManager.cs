using System.Collections.Generic;

namespace CnControls
{
	/// <summary>
	/// Virtual buttons and axes by name: on-screen controls register themselves while enabled, and
	/// readers ask by name each frame.
	/// </summary>
	public static class CnInputManager
	{
		private static Dictionary<string, VirtualAxis> _VirtualAxes = new Dictionary<string, VirtualAxis>();
		private static Dictionary<string, VirtualButton> _VirtualButtons = new Dictionary<string, VirtualButton>();

		public static void RegisterVirtualAxis(VirtualAxis virtualAxis)
		{
			_VirtualAxes[virtualAxis.Name] = virtualAxis;
		}

		public static void UnregisterVirtualAxis(VirtualAxis virtualAxis)
		{
			// Only the registered instance is removed, so a newer control of the same name stays.
			VirtualAxis registered;
			if (_VirtualAxes.TryGetValue(virtualAxis.Name, out registered) && registered == virtualAxis)
			{
				_VirtualAxes.Remove(virtualAxis.Name);
			}
		}

		public static void RegisterVirtualButton(VirtualButton virtualButton)
		{
			_VirtualButtons[virtualButton.Name] = virtualButton;
		}

		public static void UnregisterVirtualButton(VirtualButton virtualButton)
		{
			VirtualButton registered;
			if (_VirtualButtons.TryGetValue(virtualButton.Name, out registered) && registered == virtualButton)
			{
				_VirtualButtons.Remove(virtualButton.Name);
			}
		}

		/// <summary>
		/// With no control registered under the name, the axis is at rest: -1, as VirtualAxis.Initilize
		/// leaves it.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			VirtualAxis virtualAxis;
			if (_VirtualAxes.TryGetValue(axisName, out virtualAxis))
			{
				return virtualAxis.Value;
			}
			return -1;
		}

		public static bool GetButton(string buttonName)
		{
			VirtualButton virtualButton;
			if (_VirtualButtons.TryGetValue(buttonName, out virtualButton))
			{
				return virtualButton.IsPressed;
			}
			return false;
		}
	}
}
