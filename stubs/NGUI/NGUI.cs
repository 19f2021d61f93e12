// Plain stand-ins for the NGUI widgets the scripts use: NGUI renders the UI; these only hold its values.
using UnityEngine;

public class UIAnchor : MonoBehaviour {
	public Vector2 relativeOffset;
}

public class UIBasicSprite : MonoBehaviour {
	public enum Flip { Nothing, Horizontally }
	public Flip flip;
}

public class UISprite : UIBasicSprite { }

public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix;
	public int framesPerSecond;
	/// <summary>NGUI restarts the frames of namePrefix here; nothing is drawn.</summary>
	public void Reset () { }
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITexture : MonoBehaviour {
	public Color color = Color.white;
}

public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
}
