// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture) and UIAtlas:
// they keep what the code sets and reads; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;
	public bool multiLine = true;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	public string spriteName;
	float mFill = 1f;

	public virtual Type type { get { return Type.Simple; } }

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }

	// the sprite is named in its atlas
	public bool isValid { get { return atlas != null && atlas.GetSprite(spriteName) != null; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite { public string name; }

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}
