// The scene table's menu scenes (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMenus()
	{
		StandIn.Scenes["MainMenu"] = MainMenu;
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
}
