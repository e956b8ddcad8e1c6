// A plain stand-in for NGUI's widgets, not NGUI itself: a sprite shows the sprite of a name and a
// label shows its text. Components in the global namespace, as NGUI has them.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UILabel : MonoBehaviour
{
	public string text;
}
