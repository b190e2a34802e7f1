/*
 * Shows the player's characters as 3D models in a row, one per stored character, with the selected
 * one in the middle slot facing the camera. Start builds the models and then places them, so the
 * list exists before any positioning. Update replays the rest animation on the selected model
 * every ten seconds. OnLoadNextLevel keeps that model alive into the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterModelSelection : MonoBehaviour {
	
	public GlobalPlayerInfo playerInfo;
	private List<GameObject> characters;
	public Transform[] standPositions;
	
	[HideInInspector]
	public int currentModelIndex = 0;
	
	private float rotateLerp = 0;
	private bool change = false;
	private float lastPosX = 0;
	private float restTimeCounter = 0;
	public float screenPixelWidth = 1f;
	
	private TouchPhase touchPhase = TouchPhase.Canceled;
	
	// UI effect for the character selection
	void Start () {
		// The saved character id is 1-based, so Start subtracts one before passing it to
		// SetStandPosition.
		playerInfo = GlobalPlayerInfo.Instance;
		characters = new List<GameObject>();
		GenerateCharacterModel();
		SetStandPosition( playerInfo.SelectedCharID - 1 );
	}

	// Update is called once per frame, with framerate dependent variable
	void Update () {
		// Time.deltaTime makes this count seconds, whatever the frame rate.
		restTimeCounter += Time.deltaTime;
		if( restTimeCounter > 10 ){
			characters[currentModelIndex].animation.CrossFade(characters[currentModelIndex].GetComponent<PlayerAnimation>().rest.name);
			restTimeCounter = 0;
		}
	}
	void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Blends each model between two slots, with lerp from 0 to 1. Moving left shifts every model
	/// down one slot, and moving right shifts it up one. The index guards stop the row from moving
	/// past either end.
	/// </summary>
	private void RotatePosition( bool isLeft, float lerp){
		
		if( isLeft && currentModelIndex < 3 ){
			characters[0].transform.position = Vector3.Lerp( standPositions[3-currentModelIndex].position, standPositions[2-currentModelIndex].position, lerp);
			characters[1].transform.position = Vector3.Lerp( standPositions[4-currentModelIndex].position, standPositions[3-currentModelIndex].position, lerp);
			characters[2].transform.position = Vector3.Lerp( standPositions[5-currentModelIndex].position, standPositions[4-currentModelIndex].position, lerp);
			characters[3].transform.position = Vector3.Lerp( standPositions[6-currentModelIndex].position, standPositions[5-currentModelIndex].position, lerp);
		}else if( !isLeft && currentModelIndex > 0 ){
			characters[0].transform.position = Vector3.Lerp( standPositions[3-currentModelIndex].position, standPositions[4-currentModelIndex].position, lerp);
			characters[1].transform.position = Vector3.Lerp( standPositions[4-currentModelIndex].position, standPositions[5-currentModelIndex].position, lerp);
			characters[2].transform.position = Vector3.Lerp( standPositions[5-currentModelIndex].position, standPositions[6-currentModelIndex].position, lerp);
			characters[3].transform.position = Vector3.Lerp( standPositions[6-currentModelIndex].position, standPositions[7-currentModelIndex].position, lerp);
		}
		foreach( GameObject go in characters){
			// LookAt followed by zeroing x and z keeps each model upright and turns it only around
			// the vertical axis.
			go.transform.LookAt(Camera.mainCamera.transform);
			go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Indices wrap around a row of four: 4 becomes 0 and -1 becomes 3. Character i goes to slot
	/// 3+i-current, so the selected model always sits in slot 3, and slots 0 to 6 are used.
	/// </summary>
	public void SetStandPosition( int selectedCharIndex)
	{
		
		if( selectedCharIndex > 3){
			selectedCharIndex = 0;
		}else if( selectedCharIndex < 0){
			selectedCharIndex = 3;
		}
		currentModelIndex = selectedCharIndex;
		characters[currentModelIndex].animation.CrossFade(characters[currentModelIndex].GetComponent<PlayerAnimation>().rest.name);
		restTimeCounter = 0;
		// SendMessage reaches the ChangePlayer handlers on this same GameObject, passing the
		// 1-based id.
		this.SendMessage("ChangePlayer", currentModelIndex+1);
		rotateLerp = 0;
		characters[0].transform.position = standPositions[3-currentModelIndex].position;
		characters[1].transform.position = standPositions[4-currentModelIndex].position;
		characters[2].transform.position = standPositions[5-currentModelIndex].position;
		characters[3].transform.position = standPositions[6-currentModelIndex].position;
		foreach( GameObject go in characters){
			go.transform.LookAt(Camera.mainCamera.transform);
			go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, 0);
		}
	}
	
	private void GenerateCharacterModel(){
		foreach(CharacterStoreData data in PlayerStoreData.Instance.charData){
			WeaponData wpData = StaticGameData.GetWeaponData(data.outfit.currentGunID);
			
			if( wpData == null){
				Debug.LogError("No Weapon of Index of " + data.outfit.currentGunID + " for Character " + data.charID );
				continue;
			}else{
				
				// The model resource name combines the character and its gun type, for example
				// "name-type".
				string srcName = data.charName + "-" + wpData.weaponType;
				GameObject model = CharacterModelManager.CreateNewCharacter(srcName, wpData);
				characters.Add(model);
			}
		}
	}
	
	public void OnLoadNextLevel(){
		// DontDestroyOnLoad keeps the model when the next level loads, and the new name marks it
		// as the player.
		characters[currentModelIndex].name = "Player";
		DontDestroyOnLoad(characters[currentModelIndex]);
	}
}
