/*
 * Draws a cooldown overlay as an image effect on its own camera. SetPercentage stores cd and
 * duration and turns the camera on, and the values are pushed into the material each Update and
 * again just before each blit. The camera starts off in Awake and DisableMask turns it off, so the
 * effect costs rendering only while a cooldown is shown.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CoolDownMask : ImageEffectBase {

	public Texture2D maskTex;
	
	public float cd;

	public float duration;

	public RenderTexture MaskTexture {
		get { return camera.targetTexture; }
		set { camera.targetTexture = value; }
	}

	void Awake () {
		camera.enabled = false;
			
		material.SetTexture("_MaskTex", maskTex);
		cd = 0;
		duration = 1;
	}

	public void Update () {
		material.SetFloat("_CDAlphaMask", cd);
		material.SetFloat("_DurationAlphaMask", duration);

	}
	
	public void SetPercentage (float cd, float duration) {
		if(!camera.enabled) {
			camera.enabled = true;
		}
		this.cd = cd;
		this.duration = duration;
	}

	/** 
	 * For performance optimization.
	 */
	public void DisableMask () {
		camera.enabled = false;
	} 
	
	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_CDAlphaMask", cd);
		material.SetFloat("_DurationAlphaMask", duration);
		
		Graphics.Blit (source, destination, material);  
	}
}
