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
		StandIn.Scenes["LoadingPage"] = LoadingPage;
		StandIn.Scenes["loadingPage"] = LoadingPage;
		RegisterMenus();
		RegisterShop();
		RegisterBattle();
		RegisterLobby();
	}

	// each part of the game adds its scenes and prefabs in its own file
	static partial void RegisterMenus();
	static partial void RegisterShop();
	static partial void RegisterBattle();
	static partial void RegisterLobby();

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
		olderScreens = false;
		// GlobalPlayerInfo wakes first: it loads the texts in the player's language before the story reads them
		GameObject global = Obj("GlobalData", null, typeof(AudioSource), typeof(SoundFXController), typeof(CommonInfoBroad), typeof(EndlessUnlock), typeof(GlobalPlayerInfo));
		global.GetComponent<CommonInfoBroad>().soundPlayer = global.GetComponent<SoundFXController>();
		// the scene's billing channel: Android MM through its SDK agent (the field's default, None, is the
		// code's no-billing channel that credits a purchase without asking anyone, which the start must not pass)
		global.GetComponent<GlobalPlayerInfo>().payChannel = IAPPlugin.AndriodAppPay;
		Obj("IMmAppPayAgent", null, typeof(MmSdkAgent));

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

		Obj("IPayForUnlockAgent", null, typeof(IPayForUnlockAgent));
	}

	static void LoadingPage()
	{
		// kept until the battle scene is initialised: not a main camera, or the battle scripts would find it
		Obj("Loading", null, typeof(DownloadScene), typeof(LoadingGUI));
	}
}
