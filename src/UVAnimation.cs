/// <summary>
/// Animates the renderer's material texture offset each frame according to animType. The float
/// modes scroll by speed times elapsed time: FloatXY on the _UVAnimationTex property, FloatX and
/// FloatY on the main texture. For the tiled modes, Start sets the texture scale to one tile.
/// TiledXY then steps through a tiledXCount by tiledYCount atlas every tiledFrameLength seconds.
/// </summary>
public class UVAnimation : UnityEngine.MonoBehaviour {

	private float tiledFrameTimeCount = 0.0f;
	private int currentTileIndex = 0; 
	public UVAnimType animType	= UVAnimType.FloatXY;
	
	public float tiledFrameLength = 0.10f;		/// Atlas Animation only!!! 0.1秒切换一下
	
	public int tiledXCount = 1;					/// x轴总共有几个图块
	public int tiledYCount = 1;					/// y轴总共有几个图块
	
	private float tiledXOffset = 1.0f;
	private float tiledYOffset = 1.0f;
	
	public float speedY = 0.5f;
	public float speedX;	
	
	private float timeWentX = 0.0f;
	private float timeWentY = 0.0f;

	void Start () {
		switch(animType) 
		{
		case UVAnimType.TiledX:
		case UVAnimType.TiledY:
		case UVAnimType.TiledXY:
			// Counts below 1 are forced to 1 so the tile offsets stay finite.
			if(tiledXCount <= 0 ) tiledXCount = 1;
			if(tiledYCount <= 0 ) tiledYCount = 1;
			tiledXOffset = 1.0f / tiledXCount;
			tiledYOffset = 1.0f / tiledYCount;
			renderer.material.mainTextureScale = new UnityEngine.Vector2(tiledXOffset, tiledYOffset);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (animType)
		{
		case UVAnimType.FloatXY:
			timeWentY += UnityEngine.Time.deltaTime * speedY;
			timeWentX += UnityEngine.Time.deltaTime * speedX;
			renderer.material.SetTextureOffset("_UVAnimationTex",new UnityEngine.Vector2(timeWentX,timeWentY));
			break;
		case UVAnimType.FloatY:
			timeWentY += UnityEngine.Time.deltaTime * speedY;
			renderer.material.mainTextureOffset = new UnityEngine.Vector2(timeWentX,timeWentY);
			break;
		case UVAnimType.FloatX:
			timeWentX += UnityEngine.Time.deltaTime * speedX;
			renderer.material.mainTextureOffset = new UnityEngine.Vector2(timeWentX,timeWentY);
			break; 
		case UVAnimType.TiledXY:
			UpdateTiledXY();
			break;
		}
				
	}
	
	void UpdateTiledXY()
	{
		tiledFrameTimeCount += UnityEngine.Time.deltaTime;		
		// The loop advances several tiles after a long frame; the 0.02 floor keeps a zero or
		// negative length from looping forever.
		while (tiledFrameTimeCount > tiledFrameLength)
		{
			if ( tiledFrameLength < 0.02f )
				tiledFrameLength = 0.02f;
			tiledFrameTimeCount -= tiledFrameLength;
			currentTileIndex += 1;
			if (currentTileIndex == tiledXCount*tiledYCount) {
				currentTileIndex = 0;			
			}
					
		}
		
		// Tiles run left to right from the top row: with 4x2 tiles, index 5 gives offset (0.25,
		// 0), the second tile of the bottom row.
		renderer.material.mainTextureOffset = new UnityEngine.Vector2((currentTileIndex%tiledXCount) * tiledXOffset, (tiledYCount - currentTileIndex / tiledXCount - 1) * tiledYOffset);
	}

}
