/*
 * Swaps the weapon model held under the "right_gun" object and plays a matching animation on
 * MyHero, first with the pistol at Start and then on each IMGUI button press. Each swap destroys
 * the previous copy, found by the name kept in currGun. It then instantiates the chosen prefab
 * under the hold point and copies a reference transform's local pose onto it.
 */
using UnityEngine;

public class ChangeGun : MonoBehaviour 
{
	public GameObject jtl;
	public GameObject sdq;
	public GameObject sq;
	public GameObject hjt;
	public Transform JTLposition;
	public Transform SDQPosition;
	public Transform HJTPosition;
	public Transform SQPosition;
	public GameObject MyHero;

	private GameObject GunPosition;
    private string currGun;

	void Awake()
	{
        // Resolved in Awake so the hold point already exists when Start makes the first swap.
        GunPosition = GameObject.Find("right_gun");
	}

	void Start()
	{
        ChangGunForPlay(sq, SQPosition, "attack_pistol");
	}

	void OnGUI()
	{
	    if(GUILayout.Button("换手枪",GUILayout.Width(150f), GUILayout.Height(50f)))
	    {
            ChangGunForPlay(sq, SQPosition, "attack_pistol");
	    }

        if (GUILayout.Button("换散弹枪", GUILayout.Width(150f), GUILayout.Height(50f)))
        {
            ChangGunForPlay(sdq, SDQPosition, "attack_shotgun");
        }

        if (GUILayout.Button("换加特林", GUILayout.Width(150f), GUILayout.Height(50f)))
        {
            ChangGunForPlay(jtl, JTLposition, "attack_gatlin");
        }

        if (GUILayout.Button("换火箭筒", GUILayout.Width(150f), GUILayout.Height(50f)))
        {
            ChangGunForPlay(hjt, HJTPosition, "attack_rocket");
        }
	}
	
    private void ChangGunForPlay(GameObject WQ,Transform wqposition,string animationName)
    {
        // Empty only before the first swap; afterwards it holds the live copy's name, the prefab
        // name plus "Tag".
        if (!string.IsNullOrEmpty(currGun))
        {
            Destroy(GameObject.Find(currGun));
        }

        GameObject go = Instantiate(WQ) as GameObject;
        go.name = WQ.name +"Tag";
        go.transform.parent = GunPosition.transform;
        go.transform.localPosition = wqposition.transform.localPosition;
        go.transform.localRotation = wqposition.transform.localRotation;
        go.transform.localScale = wqposition.transform.localScale;
        MyHero.GetComponent<Animation>().Play(animationName);
        currGun = go.name;
    }
}
