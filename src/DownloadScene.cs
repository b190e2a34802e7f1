using UnityEngine;

/// <summary>
/// 载入页（和 LoadingGUI 挂在一起）：地图 ID 大于 CsConst.MIN_EXTERN_SCENE_ID * 100 的场景要先下载资源包。
/// 这里没有资源服务器，场景随游戏一起提供，所以立刻算下载完成，交回 LoadingGUI 载入场景。
/// </summary>
public class DownloadScene : MonoBehaviour
{
	public void LoadSceneAsset(string sceneName, bool showProgress)
	{
		Debug.Log("Scene " + sceneName + " is already here");
		GetComponent<LoadingGUI>().OnFinishDownloadAsset();
	}
}
