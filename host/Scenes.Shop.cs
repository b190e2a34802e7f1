// The scene table's shop part (see Scenes.cs): the OnGUI "Shop" scene, the NGUI "LuckyWheel" scene,
// and the shop/money prefabs the code loads.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Maps each shop scene name to a method that builds it, and each prefab path to a builder that
	/// fills the object it is given; scenes build their own root objects, while prefab builders
	/// only add children and components under g.
	/// </summary>
	static partial void RegisterShop()
	{
		StandIn.Scenes["Shop"] = Shop;
		StandIn.Scenes["LuckyWheel"] = LuckyWheel;
		StandIn.Prefabs["LuckyFabs/ReturnPageTip"] = ReturnPageTip;
		// The tip script's empty label and texture fields become children named after those
		// fields.
		StandIn.Prefabs["LuckyFabs/BoutiqueTip"] = g => Widgets(g.AddComponent<BoutiquesInTip>(), g);
		StandIn.Prefabs["LuckyFabs/BoutiqueWarn"] = g => Widgets(g.AddComponent<BoutiquesInWarn>(), g);
		// An item with no script: a "LabNum" label and a "Pic" child carrying a UITexture.
		StandIn.Prefabs["LuckyFabs/BoutiqueItem"] = g => { Label("LabNum", g); Add<UITexture>(Obj("Pic", g)); };
		// The builder adds nothing, so this prefab is a bare object.
		StandIn.Prefabs["LuckyFabs/lihua"] = g => { };
		StandIn.Prefabs["FunctionPanel/ConversionPanel"] = ConversionPanel;
		// Add runs Art before Widgets, so asset fields are filled first. Art skips component-typed
		// fields, which leaves the labels and textures for Widgets to create.
		StandIn.Prefabs["FunctionPanel/ConversionItem"] = g => { g.AddComponent<BoxCollider>(); Widgets(Add<ConversionItemScript>(g), g); };
		StandIn.Prefabs["FunctionPanel/PayForUnlcokPanel"] = g =>
		{
			PayForUnlockBasis p = Add<PayForUnlockBasis>(g);
			p.ShowInfo = Label("ShowInfo", g);
			p.ImgSure = Obj("ImgSure", g, typeof(BoxCollider));
			p.ImgCannel = Obj("ImgCannel", g, typeof(BoxCollider));
			// Each of the two buttons gets its own child named "Label".
			Label("Label", p.ImgSure);
			Label("Label", p.ImgCannel);
		};
		StandIn.Prefabs["FunctionPanel/FirstChongZhiPanel"] = FirstChongZhiPanel;
		// ClickClosePanel is added with plain AddComponent, so Art does not fill its asset fields.
		StandIn.Prefabs["LuckyFabs/ExtrlyChouJiang"] = g => { Label("Lab_TishiInfo", g); Label("Lab_TishiInfo2", g); g.AddComponent<ClickClosePanel>(); };
	}

	// every empty UILabel / UITexture field of c gets a child widget named after the field
	static void Widgets(Component c, GameObject parent)
	{
		// GetFields() with no flags lists public fields only. The type match is exact, so a
		// subclass of UILabel is not filled. For example, a null public UILabel field named Count
		// gets a child "Count" whose UILabel is stored back in the field; fields that are already
		// set keep their value.
		foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
			if ((f.FieldType == typeof(UILabel) || f.FieldType == typeof(UITexture)) && f.GetValue(c) == null)
				f.SetValue(c, Obj(f.Name, parent, f.FieldType).GetComponent(f.FieldType));
	}

	// the supply panel: diamonds for money (billing), gold for diamonds; the items sit five levels below it
	static void ConversionPanel(GameObject g)
	{
		ConversionManager m = Add<ConversionManager>(g);
		// PayView carries UIPanel and UIDraggablePanel, so the pay list can be dragged.
		GameObject view = Obj("PayView", Obj("PayPanel", g), typeof(UIPanel), typeof(UIDraggablePanel));
		m.PayView = view;
		GameObject table = Obj("PayItemTable", view);
		// Four grids are created, PayItemUIGrid_1 to PayItemUIGrid_4, all under one table.
		for (int i = 1; i <= 4; i++)
			Obj("PayItemUIGrid_" + i, table);
		// Blanks counts from 0, so this loads "Conversion/diamond0" to "diamond5". Each list
		// starts with exactly as many entries as the count passed in.
		m.AllDiamondPics = new System.Collections.Generic.List<Texture>(Blanks<Texture>("Conversion/diamond", 6));
		m.AllGoldPics = new System.Collections.Generic.List<Texture>(Blanks<Texture>("Conversion/gold", 4));
		m.GoldPicType = new System.Collections.Generic.List<Texture>(Blanks<Texture>("Conversion/token", 2));
		m.CloseButton = Obj("CloseButton", g, typeof(BoxCollider));
		m.ClickStrShowAdd = Obj("btnAddUp", g, typeof(BoxCollider));
		m.addupstr = Label("addupstr", m.ClickStrShowAdd);
		m.Lab_Title = Label("Lab_Title", g);
		m.WaittingPanel = Obj("WaittingPanel", g, typeof(UIPanel));
		// The loading animation turns the two gear objects assigned just below.
		LoadingAnimation wait = Add<LoadingAnimation>(m.WaittingPanel);
		wait.bigTu = Obj("BigGear", m.WaittingPanel);
		wait.samllTu = Obj("SmallGear", m.WaittingPanel);
		Label("LabLoading", m.WaittingPanel);
		GameObject warn = Obj("NotEnoughPanel", g);
		NotEnoughWarn w = Add<NotEnoughWarn>(warn);
		w.BuyMode = Obj("BuyMode", warn, typeof(UITexture));
		Label("Count", w.BuyMode);
		// WarnMode holds the label's GameObject, not the UILabel itself.
		w.WarnMode = Label("WarnMode", warn).gameObject;
		w.btnSure = Obj("btnSure", warn, typeof(BoxCollider));
		Label("Label", w.btnSure);
		w.btnCancel = Obj("btnCancel", warn, typeof(BoxCollider));
		Label("Label", w.btnCancel);
		m.DiamondNotEnought = warn;
		// The panel is deactivated only after all of its children exist, so it starts hidden with
		// its contents already wired.
		warn.SetActive(false);
	}

	// the top-up gifts: six tiers (Gift1..6, tagged MarkRecharge) and up to five prizes of the chosen one
	static void FirstChongZhiPanel(GameObject g)
	{
		GameObject panel = Obj("FirstChongZhiPanel", g);
		AddUpChongZhi a = Add<AddUpChongZhi>(panel);
		Add<AddUpGiftAllEvent>(panel);
		// Only Widgets creates label and texture objects here, and the reparenting of BtnGetStr at
		// the end needs that field already set, so this call must come first.
		Widgets(a, panel);
		// Loads "Sign/gift0" to "Sign/gift5"; the list index matches the tier index from Gift1.
		a.giftIcons = new System.Collections.Generic.List<Texture>(Blanks<Texture>("Sign/gift", 6));
		a.PrizeLists = new System.Collections.Generic.List<GameObject>();
		a.AddUpContents = new System.Collections.Generic.List<GameObject>();
		GameObject prizes = Obj("Prizes", panel), tiers = Obj("Tiers", panel);
		for (int i = 1; i <= 5; i++)
		{
			// Each prize holds a "NumBg" with a "Num" label and a "Tu_gift" texture. PrizeLists[0]
			// is Prize1.
			GameObject p = Obj("Prize" + i, prizes);
			Label("Num", Obj("NumBg", p));
			Obj("Tu_gift" + i, p, typeof(UITexture));
			a.PrizeLists.Add(p);
		}
		for (int i = 1; i <= 6; i++)
		{
			GameObject t = Obj("Gift" + i, tiers, typeof(BoxCollider));
			// Unity throws if this tag is not defined in the project's tag list.
			t.tag = "MarkRecharge";
			// PrizeItemInfo's empty label and texture fields become children of that tier.
			Widgets(Add<PrizeItemInfo>(t), t);
			a.AddUpContents.Add(t);
		}
		a.GetBtn = Obj("GetBtn", panel);
		a.btnGetGift = Obj("btnGetGift", a.GetBtn, typeof(BoxCollider));
		// Moves the label that Widgets created under the panel so it sits under the get button.
		a.BtnGetStr.transform.parent = a.btnGetGift.transform;
		// The button row is hidden after its child button exists.
		a.GetBtn.SetActive(false);
		a.btnClose = Obj("btnCloseGifts", panel, typeof(BoxCollider));
	}

	static void ReturnPageTip(GameObject g)
	{
		GameObject bg = Obj("bg_ReturnBack", g);
		// The page script sits on the bg child, not on g. The sure button below sends ClosePanel
		// to that same bg object, so the script's own method receives the click.
		BoutiqueReturnPagar page = bg.AddComponent<BoutiqueReturnPagar>();
		Widgets(page, bg);
		page.sureBtnLab = Button("btnSure", bg, bg, "ClosePanel");
		Label("Label", page.sureBtnLab);
	}

	static void Shop()
	{
		GameObject cam = OnGuiCamera(true, false);
		ShopGUI shop = Add<ShopGUI>(cam);
		// PlayerPosition is a root object, not a child of the camera.
		shop.playerPosition = Obj("PlayerPosition", null).transform;
		// Loads "Shop/category0" to "Shop/category4"; the pressed icons and grade icons follow the
		// same 0-based pattern.
		shop.normalCategoryIcons = Blanks<Texture2D>("Shop/category", 5);
		shop.onNormalCategoryIcons = Blanks<Texture2D>("Shop/categoryOn", 5);
		shop.weaponGradeIcon = Blanks<Texture2D>("Shop/grade", 3);
	}

	// NGUI: "LuckWheel" holds the prize logic, "Wheel" turns; sixteen prize places Boutique1..16
	static void LuckyWheel()
	{
		// The tag lets Camera.main find this camera, which AttackFXBillbroad turns toward.
		Obj("Camera", null, typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
		GameObject anchor = Obj("Anchor", null);
		Obj("FunctionPanelParent", anchor);
		GameObject head = Obj("HeadInfoPanel", anchor);
		GameObject events = Obj("EventHandle", anchor, typeof(EventHandleFunction), typeof(SceneButtonEvent));

		// BoutiqueChecker reads ProductionBoutiques with GetComponent on its own object, so these
		// two must stay on the same object.
		GameObject logic = Obj("LuckWheel", anchor, typeof(ProductionBoutiques), typeof(BoutiqueChecker), typeof(BoutiqueStoreHouseManager));
		BoutiqueSettlement settle = Add<BoutiqueSettlement>(logic);
		settle.GoldNumStr = Label("Money_NUM", head);
		settle.DFINuMStr = Label("DFI_NUM", head);
		// The two labels set above are skipped here. Every other empty label or texture field,
		// including tishiWord, BtnQueDing and BtnGuanBi, is created under head and then moved into
		// the warn panel.
		Widgets(settle, head);
		GameObject warn = Obj("WarnPanel", anchor, typeof(UIPanel), typeof(BoxCollider));
		settle.WarnBorad = warn;
		settle.tishiWord.transform.parent = warn.transform;
		// The buy button sends the same message as BuyDFIbtn below.
		settle.BtnQueDing.transform.parent = Button("btnBuy", warn, events, "WheelBuyDFIClick").transform;
		settle.BtnGuanBi.transform.parent = Button("btnClose", warn, events, "CloseSettingPanel").transform;
		// Switching off the panel and collider, rather than the object, keeps the warn object and
		// its children active while it neither draws nor catches clicks.
		warn.GetComponent<UIPanel>().enabled = false;
		warn.GetComponent<BoxCollider>().enabled = false;

		GameObject shallow = Obj("bg_Shallow", anchor);
		LuckyWheelController wheel = Add<LuckyWheelController>(Obj("Wheel", shallow));
		Obj("bg_Flash", shallow, typeof(UITexture));
		Obj("Tu_Sure", shallow, typeof(UITexture));
		wheel.tuGetLUCK = Obj("Tu_GetLuck", shallow, typeof(UITexture));
		// The get-luck texture starts disabled.
		wheel.tuGetLUCK.GetComponent<UITexture>().enabled = false;
		wheel.endItem01 = Obj("EndItem01", shallow, typeof(UITexture));
		wheel.endItem02 = Obj("EndItem02", shallow, typeof(UITexture));
		// Each of the sixteen places adds a picture, a "child" texture and a number label directly
		// under Wheel, so they all turn with it.
		for (int i = 1; i <= 16; i++)
		{
			Obj("Boutique" + i, wheel.gameObject, typeof(UITexture));
			Obj("child" + i, wheel.gameObject, typeof(UITexture));
			Label("LabNum" + i, wheel.gameObject);
		}
		// The five level lists start empty.
		wheel.levelone = new System.Collections.Generic.List<Texture>();
		wheel.leveltwo = new System.Collections.Generic.List<Texture>();
		wheel.levelthree = new System.Collections.Generic.List<Texture>();
		wheel.levelfour = new System.Collections.Generic.List<Texture>();
		wheel.levelfive = new System.Collections.Generic.List<Texture>();
		wheel.backPic = new System.Collections.Generic.List<Texture>(Blanks<Texture>("LuckyWheel/back", 4));
		// With as, a loaded asset that is not a GameObject gives null instead of an exception.
		wheel.TipPreFab = Resources.Load("LuckyFabs/BoutiqueTip") as GameObject;
		wheel.ReturnTipPre = Resources.Load("LuckyFabs/ReturnPageTip") as GameObject;
		wheel.CoujiangPayNum = Label("CoujiangPayNum", anchor).gameObject;
		wheel.LabGiveMeLucky = Label("LabGiveMeLucky", anchor).gameObject;
		// Every wheel button sends its message to EventHandle, where SendMessage reaches whichever
		// of its two handler scripts defines the method.
		wheel.btnPlay = Button("btnPlay", anchor, events, "PlayLuckGameStart");
		wheel.btnUpdateBoutiqueList = Button("btnUpdate", anchor, events, "UpdateLuckyWheelItem");
		// UIImageButton is added after the button is built, so Art fills its asset fields.
		Add<UIImageButton>(wheel.btnUpdateBoutiqueList);
		wheel.btnGetLuck = Button("btnGetLuck", anchor, events, "ImproveLuckyValue");
		wheel.btnGoBack = Button("btnGoBack", anchor, events, "WheelGoBack");
		wheel.BuyGoldbtn = Button("BuyGoldbtn", anchor, events, "WheelBuyGoldClick");
		wheel.BuyDFIbtn = Button("BuyDFIbtn", anchor, events, "WheelBuyDFIClick");
		wheel.UpButton = Button("btnUp", anchor, events, "ClickUpList");
		wheel.DownButton = Button("btnDown", anchor, events, "ClickDownList");
		// The grid sits under a draggable panel, which makes the boutique list scrollable.
		Obj("UIGrid", Obj("BoutiqueListView", anchor, typeof(UIPanel), typeof(UIDraggablePanel)));
	}
}
