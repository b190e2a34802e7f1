/*
 * Write-only properties set the sprite name and text of an icon-and-label pair.
 */
using UnityEngine;

public class IconSceneInfo : MonoBehaviour {
	public TextMesh info;
	public UISprite icon;
	
	public string Sprite {
		set {
			icon.spriteName = value;

		}
	}

	public string TextInfo {
		set {
			info.text = value;
		}
	}
}
