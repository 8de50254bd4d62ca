/*
 * Named pressed state that CnInputManager registers by Name; GetButton returns IsPressed, which is
 * false until Press is called.
 */
namespace CnControls
{
	public class VirtualButton
	{
		public VirtualButton(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public bool IsPressed { get; private set; }

		public void Initilize()
		{
			// A button starts released.
			IsPressed = false;
		}

		public void Press()
		{
			IsPressed = true;
		}

		public void Release()
		{
			IsPressed = false;
		}
	}
}
