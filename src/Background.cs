/*
 * Builds a quad spanning -1 to 1 in X and Y, maps the whole texture onto it, and renders it with a
 * new material made from the assigned shader and background texture. OnDestroy frees the mesh and
 * material that Awake created.
 */
using System;

[UnityEngine.RequireComponent(typeof(UnityEngine.MeshFilter))]
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshRenderer))]
public class Background : UnityEngine.MonoBehaviour {

	public UnityEngine.Texture2D background;	// 自定义背景图
	public UnityEngine.Shader shader;
	
	private UnityEngine.Mesh screeAliasQuad;
	private UnityEngine.Material mat;
	
	void Awake(){
		screeAliasQuad = new UnityEngine.Mesh();
		
		var mVerts = new UnityEngine.Vector3[4];
        mVerts[0] = new UnityEngine.Vector3(-1.0f, -1.0f, 0.0f);
        mVerts[1] = new UnityEngine.Vector3(1.0f, -1.0f, 0.0f);
        mVerts[2] = new UnityEngine.Vector3(1.0f, 1.0f, 0.0f);
        mVerts[3] = new UnityEngine.Vector3(-1.0f, 1.0f, 0.0f);
        screeAliasQuad.vertices = mVerts;
		
		var mTris = new int[6];
		// Two triangles sharing the 0–2 diagonal cover the quad.
		mTris[0] = 0;
        mTris[1] = 2;
        mTris[2] = 1;
        mTris[3] = 2;
        mTris[4] = 0;
        mTris[5] = 3;		
		screeAliasQuad.triangles = mTris;
		
		var mUVs = new UnityEngine.Vector2[4];
		mUVs[0] = new UnityEngine.Vector2(0,0);
		mUVs[1] = new UnityEngine.Vector2(1,0);
		mUVs[2] = new UnityEngine.Vector2(1,1);
		mUVs[3] = new UnityEngine.Vector2(0,1);
		screeAliasQuad.uv = mUVs;
		GetComponent<UnityEngine.MeshFilter>().mesh = screeAliasQuad;
		
		// Each object gets its own material instance, which is why OnDestroy destroys it.
		mat = new UnityEngine.Material(shader);
		mat.mainTexture = background;
		renderer.material = mat;
	}
	
	/// <summary>
	/// Destroys only the mesh and material made in Awake; the assigned texture and shader are left
	/// alone.
	/// </summary>
	void OnDestroy(){
		if(mat) UnityEngine.Object.DestroyImmediate(mat);
		if(screeAliasQuad) UnityEngine.Object.DestroyImmediate(screeAliasQuad);
	}
}
