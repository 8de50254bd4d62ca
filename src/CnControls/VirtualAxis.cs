/*
 * A named float input value that Initilize resets to -1.
 */
namespace CnControls
{
	public class VirtualAxis
	{
		public VirtualAxis(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public float Value { get; set; }

		public void Initilize()
		{
			Value = -1;
		}
	}
}
