/*
 * Shows a small panel announcing a new or upgraded skill or innate item. Show loads the icon and
 * text, enables the component and starts SlideIn, which moves the panel in from x 1024. Tapping
 * anywhere on the panel stores the item and its shop category in the shop scene info, then loads
 * Shop.
 */
using UnityEngine;
using System.Collections;

public class NewShopItemAlert : MonoBehaviour {

  public GUISkin myskin;
  public Texture2D texPanelBg;

  private Texture2D itemIcon;
  private GUIStyle dscrbStyle;

  private AlertType type;
  private int itemID;
  /// <summary>
  /// Starting x for the slide-in; SlideIn stops it at 855.
  /// </summary>
  private float posX = 1024;
  private string describe = string.Empty;

	void Start () {
    dscrbStyle = new GUIStyle(myskin.GetStyle("labTip"));
    dscrbStyle.fontSize = (int)CsGUI.CY(dscrbStyle.fontSize);
    dscrbStyle.alignment = TextAnchor.MiddleCenter;
	}
	
	void OnGUI () {
    GUI.skin = myskin;
    // A depth of -4 draws this panel above GUIs at depth 0, such as the selection screen.
    GUI.depth = -4;
    GUILayout.BeginArea(CsGUI.CRect(posX, 435, 169, 239, UIRelative.AllRelative));

    // The icon is drawn before the background texture, so the background is layered over it.
    if (itemIcon) {
      GUI.DrawTexture(CsGUI.CRect(42, 28, 100, 100, UIRelative.AllRelative), itemIcon);
    }
    GUI.DrawTexture(CsGUI.CRect(0, 0, 169, 239, UIRelative.AllRelative), texPanelBg);
    GUI.Label(CsGUI.CRect(30, 120, 120, 100, UIRelative.AllRelative), describe, dscrbStyle);
    // An invisible Label-styled button covers the whole panel and makes it tappable.
    if (GUI.Button(CsGUI.CRect(0, 0, 169, 239, UIRelative.AllRelative), string.Empty, "Label")) {
      GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
      info.lastLevelName = "SelectLevel";
      if (type == AlertType.NewSkill || type == AlertType.UpgradeSkill) {
        info.shopSceneInfo.defaultItemID = itemID;
        info.shopSceneInfo.defaultCategory = ShopCategory.Skill;
      } else {
        info.shopSceneInfo.defaultCategory = ShopCategory.Innate;
        info.shopSceneInfo.defaultItemID = itemID;
      }
      GetComponent<UISceneLoadingMask>().Show(null);
      Application.LoadLevelAsync("Shop");
    }

    GUILayout.EndArea();
	}

  public void Show(int itemID, AlertType alertType) {
    enabled = true;
    // IDs above INNATE_BASEID load from the Innate folder; all others load a skill icon.
    if (itemID > CsConst.INNATE_BASEID) {
      itemIcon = Resources.Load("Innate/bg_" + itemID) as Texture2D;
    } else {
      itemIcon = Resources.Load("Skill/bg_" + itemID + "_128") as Texture2D;
    }
    type = alertType;
    this.itemID = itemID;
    switch (alertType) {
      case AlertType.NewInnate:
        describe = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("NewInnate");
        break;
      case AlertType.NewSkill:
        describe = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("NewSkill");
        break;
      case AlertType.UpgradeSkill:
        describe = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UpgradeSkill");
        break;
      case AlertType.UpgradeInnate:
        describe = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UpgradeInnate");
        break;
      // Any other alert type falls back to the NewSkill text.
      default:
        describe = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("NewSkill");
        break;
    }

    StartCoroutine("SlideIn");
  }

  /// <summary>
  /// Moves the panel 4 units at the end of each frame. From 1024 this takes 43 steps, reaching 852,
  /// which is then clamped to 855.
  /// </summary>
  IEnumerator SlideIn() {
    while(posX > 855) {
      posX -= 4;
      yield return new WaitForEndOfFrame();
    }
    posX = 855;
  }
}
