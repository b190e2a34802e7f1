// Stands in for NGUI's NGUITools helpers that the code calls (AddChild, AddSprite).
using UnityEngine;

public static class NGUITools
{
	// a copy of the prefab under parent, placed at the parent's origin
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	// a new child object carrying a sprite of the atlas
	public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName)
	{
		GameObject go = new GameObject("Sprite");
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}
}
