/*
 * Keeps the lobby's rooms in a map keyed by host id and mirrors room additions and removals to
 * LobbyUIController. Awake reads the current game mode from the GlobalData object and adds
 * LobbyLANAgent or LobbyInternetAgent to match. SetRoomData, SyncRoomData and RemoveRoomData
 * update the map, and MyRoom looks up the room whose key is localIP.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyDataController : MonoBehaviour
{

	public LobbySceneManager sceneManager;
	public LobbyUIController lobbyUIScript;
	public RoomDataController roomController;
	
	private string localIP;
	private string myRoomID;
	private GameMode gameMode;
	private Dictionary<string, LANGameRoomData> roomMap;

	public string LocalIP {
		get { return localIP; }
		set { localIP = value; }
	}
	
	public string MyRoomID	{
		get { return myRoomID; }
		set { myRoomID = value; }
	}
	
	public LANGameRoomData MyRoom {
		get {
			// localIP is the key of the player's own room, and a null or absent key yields null.
			if (localIP == null || !roomMap.ContainsKey(localIP)) {
				return null;
			}
			return roomMap[localIP];
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		gameMode = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode;
			
		roomMap = new Dictionary<string, LANGameRoomData>();
		
		// Any other mode adds no agent.
		if (gameMode == GameMode.LANGame) {
			gameObject.AddComponent<LobbyLANAgent>();
		} else if (gameMode == GameMode.InterGame)   {
			gameObject.AddComponent<LobbyInternetAgent>();
		}
	}
	
	public LANGameRoomData GetRoomData (string hostID)
	{
		if (roomMap.ContainsKey(hostID)) {
			return roomMap[hostID];
		}
		return null;		
	}
	
	public void RemoveRoomData (string hostID)
	{
		if (roomMap.ContainsKey(hostID)) {
			// The UI is told about the removal before the entry leaves the map.
			lobbyUIScript.OnRemoveRoom(hostID);
			roomMap.Remove(hostID);
		}
	}
	
	
	public void SetRoomData (string hostID, RoomInfo roomInfo)
	{
		// A known host is updated in place with no UI call, while a new host is added to the map
		// and then reported to the UI.
		if (roomMap.ContainsKey(hostID)) {
			roomMap[hostID].LevelIndex = roomInfo.m_iLevel;
			roomMap[hostID].MapIndex = roomInfo.m_iMap;
			roomMap[hostID].ModeIndex = roomInfo.m_iMode;
			roomMap[hostID].PlayerCount = roomInfo.m_iPlayer;
			roomMap[hostID].State = roomInfo.m_iState;
		}
		else {
			roomMap.Add(hostID, new LANGameRoomData(roomInfo));
			lobbyUIScript.OnAddRoom(hostID, roomMap[hostID]);
		}
	}
	
	public void SetRoomData (string hostID, RoomShortInfo roomInfo)
	{
		if (roomMap.ContainsKey(hostID)) {
			roomMap[hostID].SetIndex(roomInfo.m_iMode, roomInfo.m_iMap, roomInfo.m_iLevel);
			roomMap[hostID].ModeIndex = roomInfo.m_iMode;
			roomMap[hostID].PlayerCount = roomInfo.m_iPlayer;
			roomMap[hostID].State = roomInfo.m_iState;
		} else {
			roomMap.Add (hostID, new LANGameRoomData(roomInfo));
			lobbyUIScript.OnAddRoom (hostID, roomMap[hostID]);
		}
		
		// State 1 disables the room's UI entry, for new and existing hosts alike.
		if(roomInfo.m_iState == 1) lobbyUIScript.DisableRoom(hostID);
	}
	
	public void SyncRoomData (string hostID, byte modeIndex, ushort mapIndex, byte levelIndex, byte playerCount, byte state)
	{
		// Unknown hosts are ignored here, because only SetRoomData creates entries.
		if (roomMap.ContainsKey(hostID)) {
			roomMap[hostID].SetIndex(modeIndex, mapIndex, levelIndex);
			roomMap[hostID].PlayerCount = playerCount;
			roomMap[hostID].State = state;
		}
	}
}
