/*
 * Draws one scene row of the level-select slide panel. The constructor builds a MapView for each
 * MapData in the scene. OnDrawView draws the background, the scene name and a preview image. If
 * the player has not unlocked the scene, it adds a lock overlay, a star count and a hidden button
 * that opens the unlock info board. It then draws the scene's maps in a row. Shared textures,
 * styles and the text table come from the SelectLevelGUI passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneView : ITouchSlidePanelView
{
	public SelectLevelGUI commonData;
	public SceneData sceneData;
	List<MapView> maps;
	
	public SceneView()
	{
		maps = new List<MapView>();
	}
	
	public SceneView(SceneData sceneData, SelectLevelGUI commonData)
	{
		this.sceneData = sceneData;
		this.commonData = commonData;
		
		maps = new List<MapView>();
		foreach (MapData map in sceneData.maps)
		{
			maps.Add(new MapView(map, commonData, this));
		}
	}
	
	public float Width
	{
		get
		{
			// Width and Height are already scaled to the screen by CsGUI.
			return CsGUI.CX(1024f);
		}
	}
	
	public float Height
	{
		get
		{
			return CsGUI.CY(235f);
		}
	}
	
	public void AddMapView(MapView map)
	{
		maps.Add(map);
	}
	
	public void OnDrawView(float startX, float startY, bool buttonActive = true)
	{
		bool enable = GUI.enabled;
		
		// startY arrives in screen pixels; dividing by YRate converts it back to the unscaled
		// units that CRect expects.
		float yPos = startY / CsGUI.YRate;
		// Rows well above or below the visible area are skipped entirely.
		if (yPos < -Height * 2 || yPos > 800)
		{
			return;
		}
		
		// Draw background.
		GUI.DrawTexture(CsGUI.CRect(10, yPos, 820, 275, UIRelative.AllRelative), commonData.texSceneViewBg);
				
		// Draw name.
		GUI.Label(CsGUI.CRect(130, yPos + 10, 160, 40, UIRelative.AllRelative), commonData.scripts.GetScript("SceneName" + sceneData.sceneID),
			commonData.sceneViewNameStyle);
		
		// Draw preview.
		bool isSceneUnlocked = PlayerStoreData.Instance.IsSceneAccessable(sceneData.sceneID);
		
		// GUI.enabled is forced on here so the preview and the unlock button stay usable even when
		// the caller has GUI disabled; the saved value is restored afterwards.
		GUI.enabled = true;
		// Scene IDs start at 1, so scene 1 uses preview index 0.
		GUI.DrawTexture(CsGUI.CRect(70, yPos + 82, 203,139, UIRelative.AllRelative), commonData.texScenePreviews[sceneData.sceneID-1]);
		if (!isSceneUnlocked)
		{
			// Draw mask.
			GUI.DrawTexture(CsGUI.CRect(70, yPos + 82, 203, 139, UIRelative.AllRelative), commonData.texSceneMask);
			// Draw locker.
			GUI.DrawTexture(CsGUI.CRect(80, yPos + 110, 70,85, UIRelative.AllRelative), commonData.texSceneLock);
			GUI.DrawTexture(CsGUI.CRect(150, yPos + 145, 45, 45, UIRelative.AllRelative), commonData.texStarIcon);
			// The star requirement turns green once the player's total stars reach it.
			GUI.color = commonData.currentTotalStar >= sceneData.unlockStar ? Color.green : Color.white;
			GUI.Label(CsGUI.CRect(150, yPos + 140, 150, 45, UIRelative.AllRelative), commonData.currentTotalStar + "/" + sceneData.unlockStar, commonData.sceneViewNameStyle);
			GUI.color = Color.white;
			// An invisible "Label"-styled button over the preview area makes the locked preview
			// clickable.
			if (GUI.Button(CsGUI.CRect(50, yPos + 50, 203, 139, UIRelative.AllRelative), string.Empty, "Label"))
			{
				// Sliding is blocked while the info board is open; the board's Yes handler in
				// SelectLevelGUI turns it back on.
				commonData.CanSlide(false);
				commonData.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_SCENE, ShowUnlockScene, commonData.scripts.GetScript("Yes"), null);
				commonData.tryUnlockID = sceneData.sceneID;
			}
		}
		GUI.enabled = enable;
		// Draw maps.
		for (int i = 0; i < maps.Count; ++i)
		{
			// Maps sit 120 units apart, starting 290 units right of the row's origin.
			maps[i].OnDraw(startX + 120 * i + 290, yPos + 82, buttonActive);
		}
	}
	
	void ShowUnlockScene()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), commonData.scripts.GetScript("StarUnlockAlert"), commonData.sceneViewNameStyle);
	}
}
