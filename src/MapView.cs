/*
 * Draws one map tile on the level-select screen and handles its tap. An accessible map shows a
 * grade texture picked by its score, plus a target overlay while it is unscored, and selecting it
 * calls back into SelectLevelGUI. A locked map shows a lock and opens an alert board.
 */
using UnityEngine;

public class MapView {

  public MapData mapData;
  public SceneView sceneView;
  public SelectLevelGUI commonData;

  public Texture2D mainTex;

  public int mapIndex;

  public MapView() {
  }

  public MapView(MapData data, SelectLevelGUI commonData, SceneView fView) {
    mapData = data;
    sceneView = fView;
    // mapIndex is the last two digits of the ID, so map 203 is labelled 3.
    mapIndex = mapData.mapID % 100;
    this.commonData = commonData;
  }

  public void OnDraw(float startX, float startY, bool buttonActive) {

    Vector2 startPos = new Vector2(startX, startY);
    if (PlayerStoreData.Instance.IsMapAccessable(mapData.mapID)) {
      // texMapGrade is indexed directly by the map score, so it needs an entry for every score
      // value.
      GUI.DrawTexture(CsGUI.CRect(startPos.x, startPos.y, 112, 116, UIRelative.AllRelative), commonData.texMapGrade[PlayerStoreData.Instance.GetMapScore(mapData.mapID)]);
      if (GUI.Button(CsGUI.CRect(startPos.x, startPos.y, 112, 116, UIRelative.AllRelative), string.Empty, "noneButton") && buttonActive) {
        commonData.OnSelectedMap(mapData.mapID);
      }
      // An unscored tile gets a target grown by zoom and shifted back by half of it, so it stays
      // centred; zoom 10 makes it 90 wide, moved 5 units left.
      if (PlayerStoreData.Instance.GetMapScore(mapData.mapID) == 0) {
        GUI.DrawTexture(CsGUI.CRect(startPos.x +  17.5f - commonData.zoom * 0.5f, startPos.y +  15f - commonData.zoom * 0.5f, 80f + commonData.zoom, 78f + commonData.zoom, UIRelative.AllRelative), commonData.texTarget);
      }
    } else {
      GUI.DrawTexture(CsGUI.CRect(startPos.x, startPos.y, 112, 116, UIRelative.AllRelative), commonData.texMapLock);
      if (GUI.Button(CsGUI.CRect(startPos.x, startPos.y, 112, 116, UIRelative.AllRelative), string.Empty, "noneButton") && buttonActive) {
        // Stops sliding and opens a board with only a Yes button, since the second label is null.
        commonData.CanSlide(false);
        commonData.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_MAP, ShowUnlockMap, commonData.scripts.GetScript("Yes"), null, 0f);
      }
    }
    GUI.Label(CsGUI.CRect(startPos.x + 42, startPos.y + 110, 25, 116, UIRelative.AllRelative), commonData.scripts.GetScript("Scene") + mapIndex, commonData.mapViewNameStyle);
  }

  private void ShowUnlockMap() {
    GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), commonData.scripts.GetScript("StarUnlockAlert"), commonData.sceneViewNameStyle);
  }
}
