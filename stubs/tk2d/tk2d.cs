// Stand-in for the 2D sprite/text/UI toolkit plug-in (not rebuilt): sprites and texts keep their
// values; a UI item's click sends its method to its target, as the toolkit does on a tap.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName { get; set; }
	public Color color { get; set; } = Color.white;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;

	public void SimulateClick()
	{
		var target = sendMessageTarget != null ? sendMessageTarget : gameObject;
		target.SendMessage(SendMessageOnClickMethodName, this);
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn { get; set; }
}

public class tk2dUIScrollPage : MonoBehaviour { }
