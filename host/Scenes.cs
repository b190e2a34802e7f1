// The scene table (the engine's part): per scene name, the objects that carry that scene's scripts,
// named as the scripts find them, with the components they look up and the fields the scene file
// wires. No visual layout. Missing art is a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "BeginScene";

	public static void Register()
	{
		StandIn.Scenes["BeginScene"] = BeginScene;
		StandIn.Scenes["MainMenu"] = MainMenu;
		StandIn.Scenes["LoadingPage"] = LoadingPage;
		StandIn.Scenes["loadingPage"] = LoadingPage;
	}

	// ---- helpers ----
	// an object named `name` under `parent`, with the given components (each wired with blank art)
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			Art(go.AddComponent(t));
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Art(c);
		return c;
	}

	// an NGUI label object (the text a script writes into)
	public static UILabel Label(string name, GameObject parent)
	{
		return Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
	}

	// a button whose NGUI click the UIButtonMessage hands to target's functionName, with the button as argument
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName)
	{
		GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UIButtonMessage));
		UIButtonMessage m = go.GetComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = functionName;
		return go;
	}

	// the art a scene file would hold: every empty public asset field (texture, sound, font, skin,
	// material) gets a blank placeholder, every empty GUIStyle a plain style
	public static void Art(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || f.IsInitOnly)
				continue;
			Type t = f.FieldType;
			if (t == typeof(GUIStyle))
				f.SetValue(c, new GUIStyle());
			else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract)
				f.SetValue(c, Resources.Load(f.Name, t));
		}
	}

	public static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object
	{
		T[] all = new T[count];
		for (int i = 0; i < count; i++)
			all[i] = (T)Resources.Load(name + i, typeof(T));
		return all;
	}

	// ---- the start ----
	static void BeginScene()
	{
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController));
		cam.tag = "MainCamera";
		StoryBeginNarrative story = Add<StoryBeginNarrative>(cam);
		story.storySoundCtrl = Obj("StorySound", cam, typeof(SoundFXController)).GetComponent<SoundFXController>();
		story.pictureSoundCtrl = Obj("PictureSound", cam, typeof(SoundFXController)).GetComponent<SoundFXController>();
		story.texStorys = Blanks<Texture2D>("story", 6);
		story.adiSplitSounds = Blanks<AudioClip>("split", 5);
		story.splashBg = Obj("SplashBg", null, typeof(MeshRenderer));
		story.splashBg3 = Obj("SplashBg3", null, typeof(MeshRenderer));
		story.splashBg3.SetActive(false);

		GameObject global = Obj("GlobalData", null, typeof(AudioSource), typeof(SoundFXController), typeof(CommonInfoBroad), typeof(EndlessUnlock), typeof(GlobalPlayerInfo));
		global.GetComponent<CommonInfoBroad>().soundPlayer = global.GetComponent<SoundFXController>();

		Obj("IPayForUnlockAgent", null, typeof(IPayForUnlockAgent));
	}

	static void MainMenu()
	{
		Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController)).tag = "MainCamera";
		GameObject anchor = Obj("Anchor", null);
		Obj("FunctionPanelParent", anchor);

		GameObject single = Obj("btnSingleGame", anchor, typeof(BoxCollider), typeof(StartSenceEventHandle));
		GameObject challenge = Obj("btnChallenge", anchor, typeof(BoxCollider), typeof(UIImageButton));
		GameObject multi = Obj("btnMuitGame", anchor, typeof(BoxCollider), typeof(StartSenceEventHandle), typeof(MuitGameAllbtnCilck));
		GameObject setting = Obj("btnSetting", anchor, typeof(BoxCollider));
		Add<UISprite>(Obj("Background", challenge));
		StartSenceEventHandle handle = single.GetComponent<StartSenceEventHandle>();
		foreach (GameObject b in new[] { single, challenge, multi })
		{
			UIButtonMessage m = Add<UIButtonMessage>(b);
			m.target = single;
			m.functionName = "ClickFunctionEvent";
		}
		UIButtonMessage s = Add<UIButtonMessage>(setting);
		s.target = single;
		s.functionName = "SettingButtonClick";

		SettingSenceWords words = Obj("Panel", anchor, typeof(SettingSenceWords)).GetComponent<SettingSenceWords>();
		words.LogoPic = Add<UITexture>(Obj("Logo", anchor));
		foreach (StartSenceEventHandle h in new[] { handle, multi.GetComponent<StartSenceEventHandle>() })
		{
			h.SingleGameWord = words.SingleGameWord = Label("SingleGameWord", single);
			h.ChallengeWord = words.ChallengeWord = Label("ChallengeWord", challenge);
			h.MuitGameWord = words.MuitGameWord = Label("MuitGameWord", multi);
			h.settingStr = Label("SettingWord", setting);
		}
		Add<UIMuneScript>(anchor).btnEnableState = challenge.GetComponent<UIImageButton>();

		// the panels StartSenceEventHandle shows and hides (moved in and out of view)
		GameObject mode = Obj("ChellgeMode", anchor, typeof(UIPanel), typeof(BoxCollider));
		Obj("bg", mode);
		Label("lab_WarnStrMode", mode);
		Label("Label", Button("Btn_SureM", mode, single, "CloseWuJinMoshi"));

		GameObject check = Obj("CheckLinePanel", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("InternetBtn", check, multi, "CheckLinePanelClickEvent"));
		Label("Label", Button("WlanBtn", check, multi, "CheckLinePanelClickEvent"));
		Label("Label", Button("BtnClose", check, multi, "CloseButtonClick"));
		GameObject noWeb = Obj("CheckNetPanelNoWeb", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnDone", noWeb, multi, "NoWebPanelClickEvent"));
		Label("NoWebWarn", noWeb);
		GameObject web = Obj("CheckNetPanelWeb", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnNetPanelSure", web, multi, "HasWebPanelClickEvent"));
		Label("Label", Button("btnNetPanelClose", web, multi, "HasWebPanelClickEvent"));
		Label("WebWarn", web);
		GameObject name = Obj("MuitGameName", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnCanelNamePanel", name, multi, "InputName"));
		Label("Label", Button("btnClickSureBtn", name, multi, "InputName"));
		Label("WarnName_head_00", name);
		Label("WarnName_head_01", name);
		Label("Label", Obj("InputName", name));
		GameObject pass = Obj("MuitGamePass", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnPassPanelSure", pass, multi, "InputPassWord"));
		Label("Label", Button("btnPassPanelClose", pass, multi, "InputPassWord"));
		Label("Warn_head_00", pass);

		foreach (GameObject p in new[] { mode, check, noWeb, web, name, pass })
		{
			p.GetComponent<UIPanel>().enabled = false;
			p.GetComponent<BoxCollider>().enabled = false;
			p.transform.localPosition = new Vector3(0f, 300f, -15f);
		}

		GameObject loading = Obj("Loading", anchor, typeof(UIPanel));
		LoadingAnimation anim = loading.AddComponent<LoadingAnimation>();
		anim.bigTu = Obj("BigGear", loading);
		anim.samllTu = Obj("SmallGear", loading);
		anim.enabled = false;
		loading.GetComponent<UIPanel>().enabled = false;
		Label("LabLoading", loading);
	}

	static void LoadingPage()
	{
		Obj("Main Camera", null, typeof(Camera), typeof(DownloadScene), typeof(LoadingGUI)).tag = "MainCamera";
	}
}
