// Stand-in for the NGUI interface package, which no registry serves: only the widget members
// that the game's scripts use. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {

	public class AnchorPoint {
		public int absolute;
	}

	public float alpha = 1f;
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
}

public class UISprite : UIWidget {}

public class UILabel : UIWidget {
	public string text;
	public Color gradientTop;
	public Color gradientBottom;
}

public class UIRoot : MonoBehaviour {
	public int manualHeight;
}
