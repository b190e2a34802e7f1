/*
 * Sets up the lobby scene. Start fills the labels of the error, room and lobby panels with text
 * from the "Lobby" scene script, hides the error and room panels, and plays
 * SoundFXController.AdSource if it is not already playing. SetUIPanel switches between the lobby
 * and room-list panels on one side and the room panel on the other, and records which side is
 * showing in isInRoom, which OnBack reads.
 */
using UnityEngine;

public class LobbySceneManager : MonoBehaviour
{
	public GameObject lobbyUIPanel;	
	public GameObject roomListUIPanel;
	public GameObject roomUIPanel;
	public GameObject errorPanel;
	
	public RoomUIManager roomUIScript;
	public LobbyUIController lobbyUIScript;
	public RoomDataController roomController;
	public LobbyDataController lobbyController;
	
	private bool isInRoom;

	public bool IsInRoom	{
		get { return isInRoom; }
	}
	
	// Use this for initialization
	void Start ()
	{
		InitUI();
		if(!GlobalPlayerInfo.Instance.GetComponent<SoundFXController>().AdSource.isPlaying)
		GlobalPlayerInfo.Instance.GetComponent<SoundFXController>().AdSource.Play();
	}

	public void SetUIPanel (bool inRoom)
	{
		// Passing true shows only the room panel, and passing false shows the lobby and room-list
		// panels.
		isInRoom = inRoom;
		
		lobbyUIPanel.SetActive(!inRoom);
		roomListUIPanel.SetActive(!inRoom);
		roomUIPanel.SetActive(inRoom);
	}
	
	void OnBack ()
	{
		// Inside a room the back action does nothing; otherwise the SelectHero scene is loaded and
		// NetworkManager is closed.
		if (!isInRoom) {
			Application.LoadLevel("SelectHero");
			NetworkManager.Instance.Close();
		}
	}

	void OnClickNoInternet()
	{
		// Unlike OnBack, this leaves NetworkManager open.
		Application.LoadLevel("SelectHero");
	}
	
	void InitUI()
	{
		TextScript map = StaticGameScripts.GetSceneScript("Lobby");
		errorPanel.transform.FindChild("NoWebWarn").GetComponent<UILabel>().text = map.GetScript("InvalideNetwork");
		errorPanel.transform.FindChild("btnDone/Label").GetComponent<UILabel>().text = map.GetScript("Quite");
		errorPanel.SetActive(false);

		roomUIPanel.transform.FindChild("MapInfo/Mode/Title").GetComponent<UILabel>().text = map.GetScript("Mode");
		roomUIPanel.transform.FindChild("MapInfo/Map/Title").GetComponent<UILabel>().text = map.GetScript("Map");
		roomUIPanel.transform.FindChild("MapInfo/Level/Title").GetComponent<UILabel>().text = map.GetScript("Level");
		roomUIPanel.transform.FindChild("MapInfo/Modify/Label").GetComponent<UILabel>().text = map.GetScript("Modify");
		roomUIPanel.transform.FindChild("BottomBtn/Label").GetComponent<UILabel>().text = map.GetScript("Start");
		// The room panel starts hidden, while lobbyUIPanel keeps the active state it has in the
		// scene.
		roomUIPanel.SetActive(false);

		lobbyUIPanel.transform.Find("btnAllGameMode/Label").GetComponent<UILabel>().text = map.GetScript("AllMode");
		lobbyUIPanel.transform.Find("btnDefendMode/Label").GetComponent<UILabel>().text = map.GetScript("Defend");
		lobbyUIPanel.transform.Find("btnKillBoss/Label").GetComponent<UILabel>().text = map.GetScript("KillBoss");
		lobbyUIPanel.transform.Find("Lab_RoomName").GetComponent<UILabel>().text = map.GetScript("RoomName");
		lobbyUIPanel.transform.Find("Lab_Level").GetComponent<UILabel>().text = map.GetScript("Level");
		lobbyUIPanel.transform.Find("Lab_Map").GetComponent<UILabel>().text = map.GetScript("Map");
		lobbyUIPanel.transform.FindChild("Lab_Player").GetComponent<UILabel>().text = map.GetScript("PlayerNumber");
		lobbyUIPanel.transform.FindChild("Lab_Type").GetComponent<UILabel>().text = map.GetScript("Mode");
		lobbyUIPanel.transform.FindChild("btnCreateRoom/Label").GetComponent<UILabel>().text = map.GetScript("CreateGame");
		
		
	}
}
