// Stand-in for NGUI: the widgets, panel, scroll view and root the actions set, and NGUI's Localization over the same terms file as I2.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIPanel : MonoBehaviour
{
	// The clipping rectangle last set.
	public float x, y, width, height;

	public void SetRect(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3? start;

	public void MoveRelative(Vector3 relative)
	{
		if (start == null) start = transform.localPosition;
		transform.localPosition = transform.localPosition + relative;
	}

	// Back to where the content stood before it was first moved.
	public void ResetPosition()
	{
		if (start != null) transform.localPosition = start.Value;
	}
}

public static class Localization
{
	public static string Get(string key) { return I2.Loc.Terms.Get(key, I2.Loc.LocalizationManager.CurrentLanguage); }
}
