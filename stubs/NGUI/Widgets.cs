// Stand-in for NGUI's widgets and helpers: UIWidget, UILabel, UISprite, UIRoot, UICamera and
// NGUIMath, with only the members that the game's scripts and host/ call.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
}

public static class NGUIMath
{
	// A world point in the space of relativeTo's parent, where relativeTo's localPosition lives.
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
	{
		return relativeTo.parent == null ? worldPos : worldPos - relativeTo.parent.position;
	}
}
