// The scene table's single-player battle scenes ("scene_N", as Map.xml's sceneName names them) and the
// prefabs the battle loads by path (characters, guns, bullets, zombies, items, buffs, skill FX, the
// per-map scene items with the mode objects). See Scenes.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The four hero names. Each one is paired below with every key of gunKinds, so 4 × 6 = 24
	/// character prefab paths are registered, for example "Battle/Roy-shotgun".
	/// </summary>
	static readonly string[] chars = { "Cohen", "Roy", "Bernard", "Ruby" };
	// the gun script each model kind carries
	static readonly Dictionary<string, Type> gunKinds = new Dictionary<string, Type>
	{
		{ "pistol", typeof(SingleHandGun) }, { "sniperGun", typeof(SingleHandGun) }, { "lance", typeof(DoubleHandGun) },
		{ "submachineGun", typeof(SubmachineGun) }, { "gatlin", typeof(SubmachineGun) }, { "shotgun", typeof(ShotGun) },
	};

	/// <summary>
	/// Fills the scene and prefab tables with builders and builds nothing itself. Each prefab entry
	/// is a delegate that takes a fresh GameObject and adds its components only when the path is
	/// loaded. So the Template calls inside the lambdas run at load time, and they may name paths
	/// registered further down, such as "Battle/Explosion". A later assignment to the same key
	/// replaces the earlier builder.
	/// </summary>
	static partial void RegisterBattle()
	{
		// Scenes 1 to 14 all share the one Battle builder. The objects that differ per map are
		// picked inside Battle from GlobalPlayerInfo.currentMapID, not from the scene name.
		for (int i = 1; i <= 14; i++)
			StandIn.Scenes["scene_" + i] = Battle;
		foreach (string c in chars)
			foreach (var kind in gunKinds)
			{
				// The lambda captures this local instead of the loop's pair, so each path keeps
				// its own gun type. For example, "Battle/Cohen-lance" builds a character with a
				// DoubleHandGun.
				Type gun = kind.Value;
				StandIn.Prefabs["Battle/" + c + "-" + kind.Key] = g => Character(g, gun);
			}
		// Registers one gun model path and one bullet path per weapon entry. Weapons that share a
		// modelName only write the same builders to the same keys again.
		foreach (WeaponData w in StaticGameData.WeaponDataList)
		{
			StandIn.Prefabs["Weapons/weapon_" + w.modelName] = Gun;
			StandIn.Prefabs["Weapons/Weapons/Bullet/InstantBullet_" + w.modelName] = BulletPrefab;
		}
		foreach (MonsterData m in StaticGameData.MonsterDatas.Values)
		{
			// Each zombie path captures its own monster's data. The key uses ModelID alone, so
			// when two monsters share a model, the one enumerated last decides that path's attack
			// kind and gold.
			MonsterData data = m;
			StandIn.Prefabs["zombie_" + m.ModelID] = g => Zombie(g, data);
		}
		// The health bar's fill is the child "bar", whose transform is handed to HealthBar.
		StandIn.Prefabs["Item/HealthBar"] = g => { Add<HealthBar>(g).bar = Obj("bar", g).transform; };
		StandIn.Prefabs["Battle/ZombieBullet"] = BulletPrefab;
		// The rebirth area is a sphere collider plus RebirthAOE with expRange 5.
		StandIn.Prefabs["Skill/Rebirth"] = g => { g.AddComponent<SphereCollider>(); Add<RebirthAOE>(g).expRange = 5; };
		// skill and item FX (SpecialSkillsController's SkillBase/ItemSkillBase classes load them by path)
		foreach (int fx in new[] { 5001, 5002, 5003, 5007, 5012, 5015, 5017 })
			StandIn.Prefabs["Skill/SkillFX_" + fx] = g => g.AddComponent<ParticleSystem>();
		// 5016 is not in the particle list above, because its FX is a trigger area that carries
		// RedSmokeTrigger.
		StandIn.Prefabs["Skill/SkillFX_5016"] = g => { g.AddComponent<SphereCollider>(); Add<RedSmokeTrigger>(g); };
		// The mine's visuals sit on the child "mine". The root holds the collider and Landmine,
		// whose blast is the "Battle/Explosion" prefab.
		StandIn.Prefabs["Skill/Landmine"] = g => { g.AddComponent<SphereCollider>(); Obj("mine", g, typeof(MeshRenderer), typeof(ParticleSystem)); Add<Landmine>(g).explosionPrefab = Template("Battle/Explosion"); };
		StandIn.Prefabs["Skill/TeddyBearDecoy"] = g => { g.tag = "Decoy"; g.AddComponent<Rigidbody>(); g.AddComponent<BoxCollider>(); Add<DamagableObject>(g); Add<TeddyBear>(g); };
		// The gun fires from its single "fire" child, with the same bullet prefab that ranged
		// zombies and the defend turret use.
		StandIn.Prefabs["Skill/AutoMachineGun"] = g => { g.AddComponent<Animation>(); AutoMachineGun a = Add<AutoMachineGun>(g); a.fireTrans = new[] { Obj("fire", g).transform }; a.bulletPrefab = Template("Battle/ZombieBullet"); };
		StandIn.Prefabs["Skill/Missle"] = g => { g.AddComponent<SphereCollider>(); Add<Missle>(g).explosionPrefab = Template("Battle/Explosion"); };
		// The bombing zone uses "Skill/Missle", which is registered above with its own explosion
		// prefab.
		StandIn.Prefabs["Skill/BombingZone"] = g => Add<BombingZone>(g).MisslePrefab = Template("Skill/Missle");
		StandIn.Prefabs["Item/FireBomb"] = g => { g.AddComponent<Rigidbody>(); g.AddComponent<SphereCollider>(); Add<FireBomb>(g).firePrefab = Template("Battle/Explosion"); };
		StandIn.Prefabs["Item/Grenade_2"] = g => { g.AddComponent<Rigidbody>(); g.AddComponent<SphereCollider>(); Add<Grenade>(g).explosionPrefab = Template("Battle/Explosion"); };
		StandIn.Prefabs["Battle/wings_1"] = g => g.AddComponent<Animation>();
		// All of the weapon box's components sit on the child "box", not on the loaded root.
		StandIn.Prefabs["Item/BoxWeapon"] = g => Obj("box", g, typeof(ParticleSystem), typeof(BoxCollider), typeof(HeroChangeGun));
		// The weapon pick-up animation: ShowChangeGun gets the WeaponInfo object, whose child
		// label holds the text, and the Effect texture.
		StandIn.Prefabs["FunctionPanel/GetWeapoonAni"] = g =>
		{
			ShowChangeGun show = Add<ShowChangeGun>(g);
			show.weaponInfo = Obj("WeaponInfo", g);
			Label("Label", show.weaponInfo);
			show.effect = Add<UITexture>(Obj("Effect", g));
		};
		StandIn.Prefabs["Battle/fx_leida"] = g => g.AddComponent<ParticleSystem>();
		StandIn.Prefabs["Battle/CollectBox"] = g => g.AddComponent<BoxCollider>();
		StandIn.Prefabs["Battle/Explosion"] = g => { g.AddComponent<ParticleSystem>(); g.AddComponent<Animation>(); g.AddComponent<SphereCollider>(); };   // the blast's trigger (ExplosionDmg)
		foreach (string fx in new[] { "Buff/Buff_Stun", "Buff/Buff_slow", "Buff/Buff_Burning" })   // the zombie buffs' FX
			StandIn.Prefabs[fx] = g => g.AddComponent<ParticleSystem>();
		// drops: the picked-up part is a child of the dropped object (eating it destroys the parent)
		StandIn.Prefabs["Item/gold_1"] = StandIn.Prefabs["Item/gold_2"] = g => Drop<Gold>(g, 2101).tag = "Gold";   // CollectAllGold finds the coins by tag
		// Each drop's component sits on the "item" child made by Drop, and its item ID equals the
		// number in the path. The fields set here tune the item, for example a CigarItem with
		// duration 15 and extraAtkRate 0.5.
		StandIn.Prefabs["Item/DropItem_2007"] = g => Drop<HealPackItem>(g, 2007).addHp = 100;
		StandIn.Prefabs["Item/DropItem_2008"] = g => { CigarItem c = Drop<CigarItem>(g, 2008); c.duration = 15; c.extraAtkRate = 0.5f; };
		StandIn.Prefabs["Item/DropItem_2009"] = g => Drop<ShoesItem>(g, 2009);
		StandIn.Prefabs["Item/DropItem_2010"] = g => Drop<ShieldItem>(g, 2010).duration = 20;
		StandIn.Prefabs["Item/DropItem_2011"] = g => { Chees c = Drop<Chees>(g, 2011); c.duration = 20; c.expBounce = 1; };
		StandIn.Prefabs["Item/DropItem_2012"] = g => Drop<BateryItem>(g, 2012);
		StandIn.Prefabs["Item/DropItem_2013"] = g => { WineItem w = Drop<WineItem>(g, 2013); w.duration = 15; w.extraHpRate = 0.5f; };
		// The floating tip is a TextMesh child, NGUIDynamicText on the root, and a PlayerTip with
		// lastTime 1.5.
		StandIn.Prefabs["Buff/PlayerTip"] = g => { Obj("text", g, typeof(TextMesh), typeof(MeshRenderer)); Add<NGUIDynamicText>(g); Add<PlayerTip>(g).lastTime = 1.5f; };
		StandIn.Prefabs["Battle/Instructor"] = g => { Obj("Icon", g, typeof(UISprite)); Obj("Frame", g, typeof(UISprite)); Obj("LifeBar", g, typeof(UISprite)); };
		// IconSceneInfo takes its text and its sprite from the two children made here.
		StandIn.Prefabs["Battle/InfoUI"] = g => { IconSceneInfo i = Add<IconSceneInfo>(g); i.info = Obj("info", g, typeof(TextMesh)).GetComponent<TextMesh>(); i.icon = Obj("icon", g, typeof(UISprite)).GetComponent<UISprite>(); };
		StandIn.Prefabs["Battle/WarnInfo"] = g => Obj("text", g, typeof(TextMesh), typeof(MeshRenderer));
		// BossLife's head picture, bar and name come from three children. bossPics is filled from
		// Blanks with the prefix "bg_Zombie_instructions_" and a count of 11.
		StandIn.Prefabs["Battle/BossLife"] = g => { BossLife b = Add<BossLife>(g); b.bossHeadPic = Obj("head", g, typeof(UITexture)).GetComponent<UITexture>(); b.healthBar = Obj("bar", g, typeof(UITexture)).GetComponent<UITexture>(); b.bossName = Obj("name", g, typeof(TextMesh)).GetComponent<TextMesh>(); b.bossPics = new List<Texture>(Blanks<Texture2D>("bg_Zombie_instructions_", 11)); };
		// A skill button. The box collider lets NGUI pick it, and UIButtonMessage sends
		// "OnSkillButtonPressed" when it is clicked. The SkillButton fields point at its icon,
		// cooldown and duration sprites.
		StandIn.Prefabs["Battle/SkillButton"] = g =>
		{
			g.AddComponent<BoxCollider>();
			Add<UIButtonMessage>(g).functionName = "OnSkillButtonPressed";
			SkillButton s = Add<SkillButton>(g);
			s.skillIcon = Obj("icon", g, typeof(UISprite)).GetComponent<UISprite>();
			s.cdMask = Obj("cd", g, typeof(UISprite)).GetComponent<UISprite>();
			s.durationMask = Obj("duration", g, typeof(UISprite)).GetComponent<UISprite>();
		};
		// Built like the skill button but sends "OnItemButtonPressed". ItemButton gets three
		// sprites (mask, icon, money type) and two TextMesh labels (price and count).
		StandIn.Prefabs["Battle/ItemButton"] = g =>
		{
			g.AddComponent<BoxCollider>();
			Add<UIButtonMessage>(g).functionName = "OnItemButtonPressed";
			ItemButton b = Add<ItemButton>(g);
			b.maskSprite = Obj("mask", g, typeof(UISprite)).GetComponent<UISprite>();
			b.iconSprite = Obj("icon", g, typeof(UISprite)).GetComponent<UISprite>();
			b.moneyTypeSprite = Obj("moneyType", g, typeof(UISprite)).GetComponent<UISprite>();
			b.money = Obj("money", g, typeof(TextMesh)).GetComponent<TextMesh>();
			b.number = Obj("number", g, typeof(TextMesh)).GetComponent<TextMesh>();
		};
		// A buff icon: the sprite sits on the root, with a "time" TextMesh child.
		StandIn.Prefabs["Battle/BuffIcon"] = g => { Add<UISprite>(g); Obj("time", g, typeof(TextMesh)); };
	}

	/// <summary>
	/// Puts an EatableItem of type T on a new child "item" that has a sphere collider and a
	/// renderer. It then sets the item ID and returns the item so the caller can set the rest. The
	/// item therefore sits one level below the loaded root, as the drops comment above requires.
	/// </summary>
	static T Drop<T>(GameObject g, int itemID) where T : EatableItem
	{
		T item = Add<T>(Obj("item", g, typeof(SphereCollider), typeof(MeshRenderer)));
		item.itemID = itemID;
		return item;
	}

	/// <summary>
	/// Loads a registered path as a GameObject. The as cast gives null for anything that is not a
	/// GameObject.
	/// </summary>
	static GameObject Template(string path) { return Resources.Load(path) as GameObject; }

	// ---- the battle scene ----
	static void Battle()
	{
		// Precondition: an active "GlobalData" object with GlobalPlayerInfo must already exist
		// when this scene is built. Otherwise Find gives null and the GetComponent call throws.
		GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		// This Animation collects the camera clips of every map, not just the current one.
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(Animation));
		cam.tag = "MainCamera";
		// the NGUI root is the camera's first child (BattleSceneNGUI.Start lifts it out; the trial gun box finds its panel by path)
		GameObject root = Obj("BattleScene UI Root (2D)", cam);
		GameObject ngui = Obj("Camera", root, typeof(Camera));
		GameObject panel = Obj("Panel", Obj("Anchor", ngui), typeof(UIPanel));
		// Loads one clip per map of every scene, named "Camera Animation" plus the map ID (map 101
		// gives "Camera Animation101"). Each clip is set to 3 seconds and added under its own
		// name. If a path loads nothing, clip is null and the next line throws.
		foreach (MapData m in AllMaps())
		{
			AnimationClip clip = (AnimationClip)Resources.Load("Camera Animation" + m.mapID, typeof(AnimationClip));
			clip.length = 3f;
			cam.GetComponent<Animation>().AddClip(clip, clip.name);
		}
		Add<CameraAnimationManager>(cam);
		// BattleSceneNGUI on the camera is wired to the NGUI camera, the panel, and the labels,
		// sprites and bars built under that panel.
		BattleSceneNGUI n = Add<BattleSceneNGUI>(cam);
		n.nguiCamera = ngui.GetComponent<Camera>();
		n.mainPanel = panel.GetComponent<UIPanel>();
		n.labMaxAmm = Text("labMaxAmm", panel);
		n.labCurrentAmm = Text("labCurrentAmm", panel);
		n.labCurrentHp = Text("labCurrentHp", panel);
		n.labCurrentGrade = Text("labCurrentGrade", panel);
		n.labCurrentLv = Text("labCurrentLv", panel);
		n.labGold = Text("labGold", panel);
		n.labDiamond = Text("labDiamond", panel);
		// The scene info text lives in a "text" child of labSceneInfo. The next line hides that
		// parent, not the label itself.
		n.labSceneInfo = Text("text", Obj("labSceneInfo", panel));
		n.labSceneInfo.transform.parent.gameObject.SetActive(false);
		n.uiGunIcon = Add<UITexture>(Obj("uiGunIcon", panel));
		n.uiCharIcon = Add<UISprite>(Obj("uiCharIcon", panel));
		n.uiExpBar = Add<UISprite>(Obj("uiExpBar", panel));
		n.uiHpBar = Add<UISprite>(Obj("uiHpBar", panel));
		n.leftJoystick = Add<UISprite>(Obj("leftJoystick", panel));
		n.rightJoystick = Add<UISprite>(Obj("rightJoystick", panel));
		Obj("texLeftControllerBg", panel, typeof(UISprite));
		Obj("texRightControllerBg", panel, typeof(UISprite));
		n.texGameInfoBg = Add<UISprite>(Obj("texGameInfoBg", panel));
		// The game info label is a child of its background sprite, so hiding the background also
		// hides the label.
		n.labGameInfo = Text("labGameInfo", n.texGameInfoBg.gameObject);
		n.texGameInfoBg.gameObject.SetActive(false);
		n.ExperWeaponTime = Text("ExperWeaponTime", panel);
		n.ExperWeaponIcon = Add<UITexture>(Obj("ExperWeaponIcon", panel));
		n.ExperWeaponTime.gameObject.SetActive(false);
		n.ExperWeaponIcon.gameObject.SetActive(false);
		// Both instruction fields share the Instructor prefab.
		n.instructionPrefab = n.instructionHealthPrefab = Template("Battle/Instructor");
		n.warnfab = Template("Battle/WarnInfo");
		// the main panel's buttons: NGUI clicks passed to the camera's event handler (the shop's is the
		// fourth: the battle shop guide switches on UIInteractive[3])
		n.UIInteractive = new Collider[]
		{
			Button("btnPause", panel, cam, "OnPause").GetComponent<Collider>(),
			Button("btnBuyGold", panel, cam, "OnBuyGold").GetComponent<Collider>(),
			Button("btnBuyDiamond", panel, cam, "OnBuyDiamond").GetComponent<Collider>(),
			Button("btnShop", panel, cam, "OnOpenShop").GetComponent<Collider>(),
		};
		// The overlay and purchase panels start disabled. The purchase panel gets 6 diamond pack
		// textures and 4 gold pack textures from Blanks.
		OverlayPanelGUI overlay = Add<OverlayPanelGUI>(cam);
		overlay.enabled = false;
		MoneyPurchasePanel money = Add<MoneyPurchasePanel>(cam);
		money.texDiamondPack = Blanks<Texture2D>("Shop/diamondPack", 6);
		money.texGoldPack = Blanks<Texture2D>("Shop/goldPack", 4);
		money.enabled = false;
		Add<UISceneLoadingMask>(cam).enabled = false;   // shown only on leaving the battle
		Add<CameraFollow>(cam);
		Add<CameraShake>(cam);
		Add<InjuredScreenOverlay>(cam);
		Add<GameStartOnLoad>(cam);
		Add<DefendMapTypeCheck>(cam).enabled = false;
		Add<GuideUI>(cam).enabled = false;
		Add<OpenPlatformShare>(cam);   // the screenshot share button (the share SDK stand-in answers Cancel)

		// All battle modes live as components on this one manager object.
		GameObject manager = Obj("BattleSceneManager", null, typeof(BattleSceneManager));
		Add<KillZombieModeController>(manager).iconInfoUIPrefab = Template("Battle/InfoUI");
		Add<DestroyModeController>(manager).infoUIPrefab = Template("Battle/InfoUI");
		Add<BossModeController>(manager).BossLifeBarPrefab = Template("Battle/BossLife");
		SurvivalModeController survival = Add<SurvivalModeController>(manager);
		survival.timeInSec = 60;
		survival.madTimeInSec = 30;
		Add<EscapeModeController>(manager).timeInSec = 120;
		Add<DefendModeController>(manager).defendTime = 60;
		Add<CollectModeController>(manager).infoUIPrefab = Template("Battle/InfoUI");
		// Disables every MonoBehaviour on the manager except BattleSceneManager, which means the
		// seven mode controllers added above. FinishSceneStory is added after the loop and is
		// disabled on its own.
		foreach (MonoBehaviour mode in manager.GetComponents<MonoBehaviour>())
			if (!(mode is BattleSceneManager))
				mode.enabled = false;
		Add<FinishSceneStory>(manager).enabled = false;

		// The spawner carries the spawn manager and five spawn kinds, and it is tagged
		// "ZombieSpawner".
		GameObject spawner = Obj("ZombieSpawner", null, typeof(ZombieSpawnManager), typeof(ZombieWaveSpawn), typeof(ZombieEndlessWaveSpawn),
			typeof(ZombieContinuousSpawn), typeof(ZombieAttackSpawn), typeof(ZombieBossSpawn));
		spawner.tag = "ZombieSpawner";
		ZombieSpawnManager zs = spawner.GetComponent<ZombieSpawnManager>();
		// There is one spawn area, 30 × 30 around the origin, so x and z each span −15 to 15. The
		// special attack area is 5 × 5 around (10, 10).
		zs.spawnAreas = new List<SpawnArea> { new SpawnArea { centerX = 0, centerZ = 0, widthX = 30, widthZ = 30 } };
		spawner.GetComponent<ZombieAttackSpawn>().specialSpawnArea = new SpawnArea { centerX = 10, centerZ = 10, widthX = 5, widthZ = 5 };
		if (info.currentMapID == 101)   // the first map's trigger for the battle shop guide
			Add<BattleShopTrigger>(Obj("BattleShopTrigger", null, typeof(BoxCollider)));

		// the map's mode objects, as its scene holds them
		switch (StaticGameData.GetMapData(info.currentMapID).MapType)
		{
		// Builds two destroy targets on the damagableItem layer at x = 8·i − 4, giving (−4, 0, 8)
		// and (4, 0, 8), each with 500 life. The controller's total of 2 matches the loop count.
		case GamePlayMode.DestroyObj:
			GameObject dynamic = Obj("DynamicSceneRoot", null);
			dynamic.tag = "DynamicSceneRoot";
			for (int i = 0; i < 2; i++)
			{
				GameObject target = Obj("DestroyTarget" + i, dynamic, typeof(BoxCollider), typeof(MeshRenderer));
				target.layer = LayerMask.NameToLayer("damagableItem");
				target.transform.position = new Vector3(8 * i - 4, 0, 8);
				DamagableItem item = Add<DamagableItem>(target);
				item.baseLife = 500;
				item.healthBarAnchor = Obj("anchor", target).transform;
				Add<DestroyTargetObj>(target);
			}
			manager.GetComponent<DestroyModeController>().totalDestroyTargetNum = 2;
			break;
		// The destination sits at (20, 0, 20) and has two waypoint triggers as its children.
		case GamePlayMode.Escape:
			GameObject destination = Obj("Destination", null, typeof(BoxCollider));
			destination.transform.position = new Vector3(20, 0, 20);
			Add<DestinationTrigger>(destination);
			for (int i = 0; i < 2; i++)
				Add<WayPointTrigger>(Obj("WayPoint" + i, destination, typeof(BoxCollider)));
			break;
		case GamePlayMode.Defend:
			// The turret carries the "ZombieTarget" tag. Its AI turns the "head" child and fires
			// from the "fire" child under it, using the zombie bullet prefab.
			GameObject turret = Obj("DefendTurret", null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Animation), typeof(AudioSource));
			turret.tag = "ZombieTarget";
			DefendTurret t = Add<DefendTurret>(turret);
			t.baseLife = 2000;
			t.healthBarPrefab = Template("Item/HealthBar");
			t.healthBarAnchor = Obj("anchor", turret).transform;
			t.activeTrigger = Obj("activeTrigger", turret, typeof(SphereCollider)).GetComponent<Collider>();
			t.activeFX = Obj("activeFX", turret);
			t.turretAI = Add<DefendTurretAI>(turret);
			t.turretAI.atkApplier = turret;
			t.turretAI.rotateTransform = Obj("head", turret).transform;
			t.turretAI.fireTrans = new[] { Obj("fire", t.turretAI.rotateTransform.gameObject).transform };
			t.turretAI.bulletPrefab = Template("Battle/ZombieBullet");
			cam.GetComponent<DefendMapTypeCheck>().xiaoGuo = Template("Battle/Explosion");
			manager.GetComponent<DefendModeController>().turret = t;
			break;
		// The gather area needs 2 collected items. The two collect points at (0, 0, 15) and (10,
		// 0, 15) are linked both ways: each point holds the area, and the area's list holds each
		// point.
		case GamePlayMode.Collect:
			GameObject gather = Obj("GatherArea", null, typeof(BoxCollider));
			GatherAreaTrigger area = Add<GatherAreaTrigger>(gather);
			area.needCollectNum = 2;
			area.storeBoxPrefab = Template("Battle/CollectBox");   // the box set down at the gather area
			area.arrowMark = null;
			area.storePositions = new[] { Obj("store0", gather).transform, Obj("store1", gather).transform };
			area.collectPoints = new List<CollectPointTrigger>();
			for (int i = 0; i < 2; i++)
			{
				CollectPointTrigger point = Add<CollectPointTrigger>(Obj("CollectPoint" + i, null, typeof(BoxCollider)));
				point.transform.position = new Vector3(10 * i, 0, 15);
				point.gatherArea = area;
				point.collectBoxPrefab = Template("Battle/CollectBox");
				area.collectPoints.Add(point);
			}
			manager.GetComponent<CollectModeController>().gatherArea = area;
			break;
		}
	}

	/// <summary>
	/// Makes a TextMesh with its renderer on a new child.
	/// </summary>
	static TextMesh Text(string name, GameObject parent)
	{
		return Obj(name, parent, typeof(TextMesh), typeof(MeshRenderer)).GetComponent<TextMesh>();
	}

	/// <summary>
	/// Yields every map of every scene, in SceneDatas order and then in each scene's map order.
	/// </summary>
	static IEnumerable<MapData> AllMaps()
	{
		foreach (SceneData s in StaticGameData.SceneDatas)
			foreach (MapData m in s.maps)
				yield return m;
	}

	// ---- prefabs ----
	// a hero with a gun of the given kind; the hand's gun is replaced by the weapon's model
	static void Character(GameObject g, Type gunKind)
	{
		g.tag = "Player";   // the prefab's tag: SelectHero finds, replaces and keeps the shown model by it
		g.AddComponent<Animation>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<CapsuleCollider>();
		// One SoundFXController is shared by CharacterStatus and the weapon.
		SoundFXController sound = Add<SoundFXController>(g);
		CharacterStatus status = Add<CharacterStatus>(g);
		status.soundFX = sound;
		status.adiSkills = Blanks<AudioClip>("skillVoice", 2);
		Add<PlayerBuffManager>(g).buffIconPrefab = Template("Battle/BuffIcon");
		Add<PlayerMovementMoter>(g);
		GameObject bip = Obj("Bip01", g);
		GameObject spine = Obj("Bip01 Spine", bip);
		PlayerAnimation anim = Add<PlayerAnimation>(g);
		anim.rootBone = bip.transform;
		anim.upperBodyBone = spine.transform;
		anim.leftLegBone = Obj("Bip01 L Thigh", bip).transform;
		anim.rightLegBone = Obj("Bip01 R Thigh", bip).transform;
		// Four move clips, indexed forward, backward, left and right. Each clip's velocity is its
		// direction times 4, so "run_left" gets (−4, 0, 0).
		anim.moveAnimations = new MoveAnimation[4];
		Vector3[] dirs = { Vector3.forward, -Vector3.forward, -Vector3.right, Vector3.right };
		string[] names = { "run_forward", "run_backward", "run_left", "run_right" };
		for (int i = 0; i < 4; i++)
			anim.moveAnimations[i] = new MoveAnimation { clip = (AnimationClip)Resources.Load(names[i], typeof(AnimationClip)), velocity = dirs[i] * 4 };
		// PadInput starts disabled.
		Add<PadInput>(g).enabled = false;
		Add<SpecialSkillsController>(g);
		SpecialSkillGUI skills = Add<SpecialSkillGUI>(g);
		skills.skillButtonPrefab = Template("Battle/SkillButton");
		skills.itemButtonPrefab = Template("Battle/ItemButton");
		Obj("light", g, typeof(Light));
		Obj("shadows", g, typeof(MeshRenderer));
		// The cast requires every gunKinds value to derive from Weapon; any other type would throw
		// InvalidCastException here.
		Weapon weapon = (Weapon)g.AddComponent(gunKind);
		Art(weapon);
		weapon.soundFX = sound;
		weapon.attribute = new WeaponAttribute { bulletSpeed = 30, range = 15 };
		GameObject hand = Obj("Bip01 R Hand", spine);
		// A DoubleHandGun gets two gun transforms, one under the right hand and one under a new
		// left hand. Every other kind gets one. Each gun object carries two AudioSources.
		int guns = gunKind == typeof(DoubleHandGun) ? 2 : 1;
		weapon.gunTransforms = new Transform[guns];
		for (int i = 0; i < guns; i++)
			weapon.gunTransforms[i] = Obj("gun", i == 0 ? hand : Obj("Bip01 L Hand", spine), typeof(AudioSource), typeof(AudioSource)).transform;
		// The right-hand muzzle serves the single guns, the shotgun, and the double gun's right
		// gun.
		Transform muzzle = Obj("muzzle", hand).transform;
		if (weapon is SingleHandGun s) s.handGun = new BulletSpawner { spawnTrans = muzzle };
		if (weapon is SubmachineGun m) m.handGun = new BulletSpawner { spawnTrans = muzzle };
		if (weapon is ShotGun sg) sg.shotGun = new MultiBulletSpwaner { spawnTrans = muzzle };
		if (weapon is DoubleHandGun d)
		{
			d.rightGun = new BulletSpawner { spawnTrans = muzzle };
			// The left muzzle goes under the left hand, which is reached as the parent of the
			// second gun transform.
			d.leftGun = new BulletSpawner { spawnTrans = Obj("muzzle", weapon.gunTransforms[1].parent.gameObject).transform };
		}
	}

	// a gun model: the fire and reload sounds (two AudioSources) and the muzzle flash with its light
	static void Gun(GameObject g)
	{
		// Two AudioSources, for the fire sound and the reload sound.
		g.AddComponent<AudioSource>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Light>();
		Add<GunFlashLight>(g).muzzleFlash = Obj("MuzzleFlash", g, typeof(MeshRenderer)).transform;
	}

	static void BulletPrefab(GameObject g)
	{
		g.AddComponent<SphereCollider>();
		Bullet b = Add<Bullet>(g);
		b.bulletInfo = new BulletInfo();
		// The mask has one bit per layer index, set for the zombie and damagableItem layers. If
		// those were layers 8 and 9, the mask would be 0x300.
		b.damageObjectLayer = 1 << LayerMask.NameToLayer("zombie") | 1 << LayerMask.NameToLayer("damagableItem");
		// The spark and blood prefabs are the same plain GameObject, made new for each build.
		b.sparkelPrefab = b.bloodSprayPrefab = new GameObject("spark");
	}

	// a zombie model with the AI states of its kind: melee, ranged (AtkType 1) or a boss (Type 1)
	static void Zombie(GameObject g, MonsterData data)
	{
		g.tag = "Zombie";
		// This is the layer that the bullet prefab's damage mask selects.
		g.layer = LayerMask.NameToLayer("zombie");
		g.AddComponent<Animation>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<CapsuleCollider>();
		Obj("Header", g);
		Obj("body", g, typeof(SkinnedMeshRenderer));
		SoundFXController sound = Add<SoundFXController>(g);
		Add<PlayerMovementMoter>(g);
		ZombieAIStateController ai = Add<ZombieAIStateController>(g);
		ai.soundFx = sound;
		// The AI starts in its Idle state.
		ai.defaultState = ZombieState.Idle;
		Add<EnemyStatus>(g);
		Add<ZombieBuffManager>(g);
		Add<ZombieAIBirthState>(g);
		Add<ZombieAIIdleState>(g);
		Add<ZombieAIWonderState>(g);
		Add<ZombieAIOnHitState>(g);
		Add<ZombieAIDeadState>(g).burySpeed = 1;
		Add<ZombieAIDeadBlastState>(g).explosionPrefab = Template("Battle/Explosion");
		Add<ZombieAIUnderGroundState>(g);
		// The attack FX child is built for every zombie, but only the melee attack state is wired
		// to it.
		GameObject fx = Obj("attackFX", g, typeof(SphereCollider), typeof(ZombieAttackFX));
		// AtkType 1 gives the ranged chase and attack states, which fire zombie bullets from a
		// "shootPoint" child. Any other value gives melee.
		if (data.AtkType == 1)
		{
			Add<ZombieAIRangeChaseState>(g);
			ZombieAIRangeAtkState r = Add<ZombieAIRangeAtkState>(g);
			r.shootPoint = Obj("shootPoint", g).transform;
			r.bulletPrefab = Template("Battle/ZombieBullet");
		}
		else
		{
			Add<ZombieAIChaseState>(g);
			ZombieAIAttackState a = Add<ZombieAIAttackState>(g);
			a.fxScript = fx.GetComponent<ZombieAttackFX>();
		}
		// Drops gold with probability 0.5. The amount is Gold truncated to an int, so 12.9 gives
		// 12. The item name is "Zombie" plus the MonsterID.
		DropItem drop = Add<DropItem>(g);
		drop.itemName = "Zombie" + data.MonsterID;
		drop.goldProb = 0.5f;
		drop.goldAmount = (int)data.Gold;
	}
}
