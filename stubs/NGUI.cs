// Stand-in for NGUI, the UI library that no registry serves: its widgets in the global namespace, as
// the scripts use them, with only the members they call. NGUI's input dispatch is the host's: it
// sends OnPress(true) to a pressed widget, and OnPress(false) then OnClick when it is released.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;

	void OnClick () {
		if (onClick != null)
			onClick(gameObject);
	}

	public static UIEventListener Get (GameObject go) {
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}
