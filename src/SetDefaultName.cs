/*
 * Shows the stored player name in the assigned label at start.
 */
using UnityEngine;

public class SetDefaultName : MonoBehaviour {

    public UILabel nameLabel;
	// Use this for initialization
    public SetDefaultName()
	{
	}
    
	void Start () {
        nameLabel.text = PlayerStoreData.Instance.playerName;
	}
}
