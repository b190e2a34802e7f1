/*
 * Plays the opening story sequence and then leaves for the next scene. Coroutines fade out a
 * splash, reveal six narrative lines by fading black masks, and then animate six pictures into a
 * fixed layout with sounds. OnGUI draws whichever stage the showSpalsh, showNarrative and
 * showStory flags select. A full-screen click skips from the text to the pictures, or from the
 * pictures to the scene change, and EnterMainMenu acts only once whichever path reaches it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryBeginNarrative : MonoBehaviour
{

    #region External assets
    public Font font;
    
	public SoundFXController storySoundCtrl;
	public SoundFXController pictureSoundCtrl;
    #endregion

    #region Audio assets
    public AudioClip adiStoryBg;
    public AudioClip[] adiSplitSounds;
    #endregion

    #region Pictures
    public Texture2D[] texStorys;
    #endregion
    
    #region effects
    public GameObject splashBg;
	public GameObject splashBg3;
    #endregion

    #region private members
    /// <summary>
    /// Each of these is a 1x1 texture stretched over its rect, so changing the alpha of its single
    /// pixel fades the whole rect.
    /// </summary>
    Texture2D texBlackBg;
    Texture2D[] texMasks;
    Texture2D texStroy2Mask;
    Texture2D texStroy6Mask;
    GUIStyle narrativeStyle;
    TextScript narrativeScripts;
    /// <summary>
    /// Final on-screen rects of the six pictures, already converted by CsGUI.CRect; storyPicRects
    /// holds their current, animated rects.
    /// </summary>
    Rect[] targetStroyPicRects;
    #endregion
    
    

    private bool showNarrative = false;
    private bool showStory = false;
    
    private bool swithScene = false;

    #region Config
    public float lineInterval = 1f;
    public float pageInterval = 2f;
    #endregion

    private float[] startY = { 144, 224, 304, 384, 464, 544 };

    /// <summary>
    /// Entries stay as zero-size default Rects until PopUp writes them, so a picture that has not
    /// popped yet draws nothing.
    /// </summary>
    private Rect[] storyPicRects = new Rect[6];//按显示顺序排列

    private bool showSpalsh = true;

    void Awake()
    {
        texBlackBg = new Texture2D(1, 1);
        texBlackBg.SetPixel(0, 0, Color.black);
        texBlackBg.Apply();

        texMasks = new Texture2D[6];
        for (int i = 0; i < 6; i++)
        {
            texMasks[i] = new Texture2D(1, 1);
            texMasks[i].SetPixel(0, 0, Color.black);
            texMasks[i].Apply();
        }

        texStroy2Mask = new Texture2D(1, 1);
        texStroy2Mask.SetPixel(0, 0, Color.black);
        texStroy2Mask.Apply();

        texStroy6Mask = new Texture2D(1, 1);
        texStroy6Mask.SetPixel(0, 0, Color.black);
        texStroy6Mask.Apply();

        narrativeScripts = StaticGameScripts.GetSceneScript("Story");
        narrativeStyle = new GUIStyle();
        narrativeStyle.normal.textColor = Color.white;
        narrativeStyle.fontSize = (int)CsGUI.CY(50);
        narrativeStyle.fontStyle = FontStyle.Bold;
        narrativeStyle.alignment = TextAnchor.MiddleCenter;
        narrativeStyle.stretchWidth = false;
        narrativeStyle.font = font;

        targetStroyPicRects = new Rect[6];
        targetStroyPicRects[0] = CsGUI.CRect(15.0f, 95.0f, 208.0f, 586.0f, UIRelative.AllRelative);
        targetStroyPicRects[1] = CsGUI.CRect(235f, 95, 552, 268, UIRelative.AllRelative);
        targetStroyPicRects[2] = CsGUI.CRect(236f, 378f, 268f, 303f, UIRelative.AllRelative);
        targetStroyPicRects[3] = CsGUI.CRect(516.0f, 378.0f, 263, 292.0f, UIRelative.AllRelative);
        targetStroyPicRects[4] = CsGUI.CRect(524f, 390f, 263, 292.0f, UIRelative.AllRelative);
        targetStroyPicRects[5] = CsGUI.CRect(802.0f, 95.0f, 208.0f, 586.0f, UIRelative.AllRelative);
    }

    void Start()
    {
        // With any other pay channel the sequence does not start here and waits for InitScene to
        // be called from elsewhere.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.None)
        {
            InitScene();
        }
    }
    
    public void InitScene()
    {
        Debug.Log("InitScene  Ivk");
        StartCoroutine(BeginSceneAndInit());
    }
    
    IEnumerator BeginSceneAndInit()
    {
        Debug.Log("wait one  s");
        // WaitForSeconds and PopUp's Time.time both follow scaled time, so a zero timeScale would
        // stall the whole sequence.
        Time.timeScale = 1;
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay || 
			GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
		{
			splashBg3.SetActive(true);
			splashBg3.GetComponent<MeshRenderer>().enabled = true;
			yield return new WaitForSeconds(2);
			splashBg3.GetComponent<MeshRenderer>().enabled = false;
			Destroy(splashBg3);
		}

        yield return new WaitForSeconds(1);
        float alpha = 1;
        // Alpha drops by 0.02 each frame, so the splash takes about 50 frames to vanish whatever
        // the frame rate.
        while (alpha > 0)
        {
            alpha -= 0.02f;
            splashBg.renderer.material.SetFloat("_Alpha", alpha);
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("PlayStory");
        showSpalsh = false;
        showNarrative = true;
        // Started by name so that StopCoroutine("PlayStory") in OnGUI and OnDisable can stop it.
        StartCoroutine("PlayStory");

    }

    void OnGUI()
    {
        GUI.depth = -100;
        if(!showSpalsh)
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBlackBg);

        // While the narrative is shown, the line keys are built by concatenation: "Begin1" + 1
        // gives "Begin11", and so on up to "Begin16". Each line is covered by its own mask, drawn
        // afterwards so that it lies on top.
        if (showNarrative)
        {
            //绘制文字
            GUI.Label(CsGUI.CRect(0, startY[0], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 1), narrativeStyle);
            GUI.Label(CsGUI.CRect(0, startY[1], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 2), narrativeStyle);
            GUI.Label(CsGUI.CRect(0, startY[2], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 3), narrativeStyle);
            GUI.Label(CsGUI.CRect(0, startY[3], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 4), narrativeStyle);
            GUI.Label(CsGUI.CRect(0, startY[4], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 5), narrativeStyle);
            GUI.Label(CsGUI.CRect(0, startY[5], 1024, 80, UIRelative.AllRelative), narrativeScripts.GetScript("Begin1" + 6), narrativeStyle);

            //绘制覆盖在文字上的黑块
            for (int i = 0; i < 6; ++ i)
            {
                GUI.DrawTexture(CsGUI.CRect(0.0f, startY[i], 1024.0f, 80.0f, UIRelative.AllRelative), texMasks[i]);
            }
        }
        //绘制图片
        else if (!showSpalsh)
        {
            // Picture 5 is drawn first and then covered by texStroy6Mask, which stays black over
            // picture 5's starting rect. Picture 5 therefore shows only where it has slid out from
            // behind that block. Pictures 4 to 0 follow in reverse order, so picture 0 lands on
            // top.
            GUI.DrawTexture(storyPicRects[5], texStorys[5]);
            GUI.DrawTexture(CsGUI.CRect(600, 95, 208, 586, UIRelative.AllRelative), texStroy6Mask);
			for (int i = 4; i >= 0; -- i)
			{
				GUI.DrawTexture(storyPicRects[i], texStorys[i]);
			}
            // This mask follows picture 1's current rect and hides it until FadeIn clears the
            // mask.
            GUI.DrawTexture(storyPicRects[1], texStroy2Mask);
        }

        // An empty button in the "Label" style covers the screen and catches a click anywhere.
        // During the splash neither flag is set, so a click then does nothing.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), System.String.Empty, "Label"))
        {
            
            if (showNarrative)
            {
                StopCoroutine("PlayStory");
                showNarrative = false;
                StartCoroutine("PlayPictureAnimation");
            }
            else if (showStory)
            {
                showStory = false;
                StopCoroutine("PlayPictureAnimation");
                StartCoroutine(WaitToLoad());
            }
        }
    }

    void OnDisable()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        foreach (var audioSource in sources)
        {
            audioSource.Stop();
        }
        StopCoroutine("PlayStory");
        StopCoroutine("PlayPictureAnimation");
    }

    IEnumerator PlayStory()
    {
        // Each mask starts fading one lineInterval after the previous one, and FadeIn also takes
        // lineInterval. With the default of 1, the lines appear one per second and the pictures
        // begin 6 seconds in.
        StartCoroutine(FadeIn(texMasks[0]));
        yield return new WaitForSeconds(lineInterval);

        StartCoroutine(FadeIn(texMasks[1]));
        yield return new WaitForSeconds(lineInterval);

        StartCoroutine(FadeIn(texMasks[2]));
        yield return new WaitForSeconds(lineInterval);

        StartCoroutine(FadeIn(texMasks[3]));
        yield return new WaitForSeconds(lineInterval);

        StartCoroutine(FadeIn(texMasks[4]));
        yield return new WaitForSeconds(lineInterval);

        StartCoroutine(FadeIn(texMasks[5]));
        yield return new WaitForSeconds(lineInterval);

        showNarrative = false;
        StartCoroutine("PlayPictureAnimation");
    }

    IEnumerator PlayPictureAnimation()
    {
        showNarrative = false;
        showStory = true;
        
        // With the defaults, pictures arrive at 0, 3, 6, 8 and 8.5 seconds, picture 5 at 10.5, and
        // the scene changes at 17.5 seconds.
        storySoundCtrl.PlayOneShot(adiStoryBg);
        
        pictureSoundCtrl.PlayOneShot(adiSplitSounds[0]);
        StartCoroutine(PopUp(0, CsGUI.CRect(-230f, 95.0f, 208.0f, 586.0f, UIRelative.AllRelative), 2));
        yield return new WaitForSeconds(3);

        pictureSoundCtrl.PlayOneShot(adiSplitSounds[1]);
        StartCoroutine(FadeIn(texStroy2Mask));
        // A duration of 0 skips PopUp's loop, so picture 1 snaps into place and appears through
        // the fading texStroy2Mask instead.
        StartCoroutine(PopUp(1, CsGUI.CRect(235.0f, 95.0f, 552.0f, 268f, UIRelative.AllRelative), 0));
        yield return new WaitForSeconds(3);

        pictureSoundCtrl.PlayOneShot(adiSplitSounds[2]);
        // Picture 2 grows over 0.2 seconds from a zero-size rect at the centre of its target.
        StartCoroutine(PopUp(2, new Rect(targetStroyPicRects[2].center.x, targetStroyPicRects[2].center.y, 0f, 0f), 0.2f));
        yield return new WaitForSeconds(2);

        //炸裂
        pictureSoundCtrl.PlayOneShot(adiSplitSounds[3]);
        // Pictures 3 and 4 shrink over 0.1 seconds from a 400 by 400 rect centred on their
        // targets. These sizes are in screen pixels, because the targets are already converted and
        // this rect is not passed through CRect.
        StartCoroutine(PopUp(3, new Rect(targetStroyPicRects[3].center.x - 200.0f, targetStroyPicRects[3].center.y - 200.0f,
                                            400.0f, 400.0f), 0.1f));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(PopUp(4, new Rect(targetStroyPicRects[4].center.x - 200.0f, targetStroyPicRects[4].center.y - 200.0f,
                                            400.0f, 400.0f), 0.1f));

        yield return new WaitForSeconds(2);

        pictureSoundCtrl.PlayOneShot(adiSplitSounds[4]);
        StartCoroutine(PopUp(5, CsGUI.CRect(600.0f, 95.0f, 208.0f, 586.0f, UIRelative.AllRelative), 2));

		yield return new WaitForSeconds(5 + pageInterval);
        EnterMainMenu();

    }

    IEnumerator FadeIn(Texture2D tex)
    {
        Color c = Color.black;
        while (c.a > 0)
        {
            // Alpha falls by the frame time divided by lineInterval. For example, at 60 frames per
            // second with lineInterval 1 it drops about 0.0167 per frame and reaches 0 after about
            // 60 frames. The clamp makes the last write fully transparent.
            c.a -= Time.deltaTime / lineInterval;
            if (c.a < 0)
                c.a = 0;
            tex.SetPixel(0, 0, c);
            tex.Apply();
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator PopUp(int rectIndex, Rect startRect, float time)
    {
        float timeStamp = Time.time;
        while (Time.time - timeStamp < time)
        {
            // Once a skip clears both flags, PopUp stops without snapping, leaving WaitToLoad to
            // set the final rects.
            if (!showNarrative && !showStory)
                yield break;
            
            storyPicRects[rectIndex] = CsGUI.LerpRect(startRect, 
                                                targetStroyPicRects[rectIndex], (Time.time - timeStamp) / time);

            yield return new WaitForEndOfFrame();
        }

        storyPicRects[rectIndex] = targetStroyPicRects[rectIndex];
    }

    IEnumerator WaitToLoad()
    {
        yield return new WaitForSeconds(0.1f);
		pictureSoundCtrl.AdSource.Stop();
        // All rects are set to their targets and picture 1's mask is cleared, so the last frame
        // before loading shows the finished layout.
        for (int i = 0; i < targetStroyPicRects.Length; ++i)
        {
            storyPicRects[i] = targetStroyPicRects[i];
        }
        texStroy2Mask.SetPixel(0, 0, Color.clear);
        texStroy2Mask.Apply();
        EnterMainMenu();
    }

    void SetMask()
    {
        for (int i = 0; i < 6; ++i)
        {
            texMasks[i].SetPixel(0, 0, Color.black);
            texMasks[i].Apply();
        }
    }

    void EnterMainMenu()
    {
        // Both the end of the timeline and the skip path call this method; the flag keeps the
        // level from being loaded twice.
        if (swithScene)
            return;
        swithScene = true;
        
        // On the first play, a character is created and kept across the load with
        // DontDestroyOnLoad, and the map and next-level fields are set. The flag is then cleared
        // so that later runs go to the main menu.
        if(PlayerStoreData.Instance.firstPlayGame)
        {
            PlayerStoreData.Instance.firstPlayGame = false;
            GlobalPlayerInfo playerInfo = GlobalPlayerInfo.Instance;
            playerInfo.currentMapID = 101;
            playerInfo.nextLevelName = "scene_1";
            GameObject newChar = CharacterModelManager.CreateNewCharacter("Cohen-pistol", StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID));
            newChar.name = "Player";
            DontDestroyOnLoad(newChar);
            Application.LoadLevel("loadingPage");
        }
        else
        {
            GlobalPlayerInfo.Instance.GetComponent<SoundFXController>().Play();
            Application.LoadLevel("MainMenu");
        }
    }
}
