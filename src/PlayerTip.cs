/*
 * Floating text tip placed and scaled at a fixed point, which rises by speed units per second,
 * fades its alpha and destroys itself after lastTime seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerTip : MonoBehaviour
{
	[HideInInspector]
	public string tip;
	[HideInInspector]
	public float fontSize = 20f;
	[HideInInspector]
	public Color texColor;
	public float lastTime;
	public float speed = 70f;

	float timeCounter;
	NGUIDynamicText nguiText;
	
	void Awake()
	{
		nguiText = GetComponent<NGUIDynamicText>();
	}
	
	void Start()
	{
		transform.localPosition = new Vector3(512f, -300f, 0f);
		transform.localScale = new Vector3(15f, 15f, 1f);
		nguiText.Text = tip;
		nguiText.color = texColor;
		nguiText.FontSize = (int)CsGUI.CY(fontSize);
		nguiText.alignment = TextAlignment.Center;
		nguiText.anchor = TextAnchor.MiddleCenter;
		
		// Update counts timeCounter down from lastTime to drive the fade.
		timeCounter = lastTime;
		StartCoroutine(FadeOut());
	}
	
	void Update()
	{
		timeCounter -= Time.deltaTime;
		// Alpha is time left over lastTime minus 0.5; with lastTime 2 it starts near 1.33 and
		// drops to 1 after 0.5 seconds, so the text stays fully opaque at first. lastTime must
		// exceed 0.5 for this to fade toward zero.
		texColor.a = timeCounter / (lastTime - 0.5f);
		nguiText.color = texColor;
		transform.localPosition += new Vector3(0f, speed * Time.deltaTime, 0f);
	}
	
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(lastTime);
		GameObject.Destroy(gameObject);
	}
}
