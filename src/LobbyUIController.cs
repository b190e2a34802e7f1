/*
 * Keeps a room list view in two dictionaries keyed by host ID, one for room data and one for its
 * row object, added and removed together. Clicking a row sends its host ID, read back from the
 * object name, to the LobbySceneController object. Every frame the rows are laid out again from
 * top to bottom and their labels redrawn from the data, so edits to a LANGameRoomData object show
 * without another call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 大厅的房间列表：每个房间一个条目(以主机ID命名)，点击条目进入房间
/// </summary>
public class LobbyUIController : MonoBehaviour
{
    public GameObject roomViewPrefab;   // 条目，子物体 RoomName/Type/Map/Level/Player 为标签
    public float rowHeight = 60f;

    private Dictionary<string, LANGameRoomData> rooms = new Dictionary<string, LANGameRoomData>();
    private Dictionary<string, GameObject> roomViews = new Dictionary<string, GameObject>();

    public void OnAddRoom(string hostID, LANGameRoomData roomData)
    {
        GameObject view = NGUITools.AddChild(gameObject, roomViewPrefab);
        view.name = hostID;
        UIEventListener.Get(view).onClick = OnClickRoomView;
        // Dictionary.Add throws on a host ID that is already listed, so a host must be removed
        // before it is added again.
        rooms.Add(hostID, roomData);
        roomViews.Add(hostID, view);
    }

    public void OnRemoveRoom(string hostID)
    {
        if (roomViews.ContainsKey(hostID))
        {
            Destroy(roomViews[hostID]);
            roomViews.Remove(hostID);
            rooms.Remove(hostID);
        }
    }

    // 游戏已开始的房间不能再进入
    public void DisableRoom(string hostID)
    {
        if (roomViews.ContainsKey(hostID))
            UIEventListener.Get(roomViews[hostID]).onClick = null;
    }

    private void OnClickRoomView(GameObject view)
    {
        GameObject.Find("LobbySceneController").SendMessage("OnClickRoomView", view.name);
    }

    // 房间数据会被同步协议修改，每帧刷新
    void Update()
    {
        TextScript text = StaticGameScripts.GetSceneScript("Lobby");
        int row = 0;
        foreach (KeyValuePair<string, GameObject> pair in roomViews)
        {
            LANGameRoomData data = rooms[pair.Key];
            MultiMapData map = data.MapData;
            Transform view = pair.Value.transform;
            // Rows step down by rowHeight: with 60, the third row sits at y = -120.
            view.localPosition = new Vector3(0f, -rowHeight * row++, 0f);
            view.FindChild("RoomName").GetComponent<UILabel>().text = data.RoomName;
            view.FindChild("Type").GetComponent<UILabel>().text = text.GetScript(map.MapType.ToString());
            view.FindChild("Map").GetComponent<UILabel>().text = map.SceneID.ToString();
            view.FindChild("Level").GetComponent<UILabel>().text = map.Level.ToString();
            view.FindChild("Player").GetComponent<UILabel>().text = data.PlayerCount + "/" + CsConst.MAX_CONNECTION;
        }
    }
}
