// Stand-in for the Unity engine's UI: the members the scripts call, and a click.
namespace UnityEngine.UI;

public class Selectable : Behaviour {
	public bool interactable = true;
	public Image image;
}

public class Button : Selectable {
	// Wired by the scene; Click is the player's click.
	public System.Action onClick;
	public void Click () {
		if (interactable) onClick ();
	}
}

public class Image : Behaviour {
}

public class Text : Behaviour {
	public string text = "";
}
