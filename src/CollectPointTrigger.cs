/*
 * Marks one pickup spot in collect mode. ActivateCollectPoint spawns a box named "collectBox" at
 * this position and shows the point. When the Player enters while it is active, the box is
 * destroyed, the player gets a burden buff of 0.3, and the gather area is told to wait for
 * delivery.
 */
using UnityEngine;
public class CollectPointTrigger : MonoBehaviour
{
	public GameObject collectBoxPrefab;
	public Texture2D texInstruction;
	public Texture2D texIcon;
	GameObject collectBox;
	public GatherAreaTrigger gatherArea;
	Vector3 screenPos;
	bool activate;
	/// <summary>
	/// The setter adds or removes an instructor on collectBox, so ActivateCollectPoint must have
	/// created the box first.
	/// </summary>
	public bool Activate
	{
		get
		{
			return activate;
		}
		set
		{
			activate = value;
			
			if(activate)
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(collectBox.transform,"bg_Zombie_instructions_targ");
				
			}
			else
				{
				Debug.Log("Active  false  else");
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(collectBox.transform);
			}
		}
	}
	

	void Awake()
	{
		
	}
	//生成和激活箱子
	public void ActivateCollectPoint()
	{
		Debug.Log("create start");
		collectBox = Instantiate(collectBoxPrefab, transform.position, collectBoxPrefab.transform.rotation) as GameObject;
		collectBox.name = "collectBox";
		gameObject.SetActive(true);
		Debug.Log("activeCollectPoint");
		Debug.Log("Create end");
	}
	void OnTriggerEnter(Collider other)
	{
		// Both tests are needed: other objects are ignored, and an inactive point cannot be picked
		// up twice.
		if(other.tag != "Player" || !Activate)
			return;
		Debug.Log("ontirggerEnter   Collect");
		// Activate is cleared before the box is destroyed, because the setter still needs
		// collectBox.transform to remove the instructor.
		Activate = false;
		Debug.Log("destroy  collectpoint");
		Destroy(collectBox);
		Debug.Log("destroy  collectpoint end");
		CharacterStatus chestatus = other.gameObject.GetComponent<CharacterStatus>();
		BurdenBuff buff = new BurdenBuff(chestatus);
		buff.buffValue = 0.3f;
		chestatus.buffManager.AddBuff(buff);
		// Hides this point so it cannot trigger again before the gather area handles the pickup.
		gameObject.SetActive(false);
		gatherArea.OnCollect();
	}
}
