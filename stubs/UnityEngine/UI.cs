// Stand-in for Unity's UI (UnityEngine.UI): Text, Toggle and Button hold what the scripts set;
// the host program presses the buttons and flips the toggles.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Button : Behaviour { }
}
