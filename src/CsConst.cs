/*
 * Shared game constants: network ports and server addresses, scene names, store tables and unlock
 * thresholds. Also holds the formulas for zombie damage, zombie health and diamond rewards.
 * PlatformPrefix is computed on each read, and ScreenRect is cached after its first read.
 */
using UnityEngine;

public class CsConst
{
	// GAME_SERVER_HOST（如 127.0.0.1）设定时，下面的服务器地址都指向它
	static readonly string HOST = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
	public static readonly int MAX_CONNECTION 					= 4;
	public const int 		   	UDP_PORT 						= 9696;
	public const int 			HOST_PORT						= 9697;
	
	// if true, server use NET CENTORE
	public static readonly bool	USE_NAT							= false;
	public const int 			TEST_INTERNET_SERVER_PORT		= 8009;
	public const int			PUBLIC_INTERNET_SERVER_PORT		= 8009;
	
	public static readonly string		TEST_INTERNET_SERVER_IP			= "192.168.0.109";
	public static readonly string		PUBLIC_INTERNET_SERVER_IP		= "203.0.113.10";
	
	/// <summary>
	/// Points at the public server address rather than the test one defined above it.
	/// </summary>
	public static readonly string 		INTERNET_SERVER_IP				= HOST ?? PUBLIC_INTERNET_SERVER_IP;
	public const int 			INTERNET_SERVER_PORT		= 8009;
	
	public const int			REFRESH_COUNT				= 10;
	
	// 网络检测服务器
	public static readonly string		CHECK_URL						= HOST ?? "220.181.111.85";
	public static readonly float		CHECK_TIMEOUT					= 3f;
	
	// 网络时间同步服务器
	public static readonly string		TIME_HOST						= HOST ?? "202.120.2.101";
	/// <summary>
	/// Time servers listed beside the standard NTP port 123.
	/// </summary>
	public static readonly string[] 	NTP_HOST_LIST					= new string[] 
	{ HOST ?? "202.120.2.101", HOST ?? "202.112.10.60" };
	public static readonly int			NTP_PORT						= 123;
	public static readonly int			TIME_TIMEOUT					= 3;
	
	/// <summary>
	/// The process notify last.
	/// </summary>
	public static readonly float		PROCESS_NOTIFY_LAST				= 3f;
	public static readonly float		FINISH_NOTIFY_LAST				= 3f;
	
	public static readonly string		LOBBY_SCENE					= "Lobby";
	public static readonly string		BATTLE_SCENE				= "testMultiplayerScene";
	public static readonly int			INNATE_BASEID				= 6000;
	public static readonly int			INNATE_MAXID				= 6007;
	public static readonly int			BALANCE_ANIM				= 150;
	public static readonly string		NOTIFY_OBJNAME				= "NotifyReceiver";
	/// <summary>
	/// Holds the same map id as EndlessModeMapiD further down.
	/// </summary>
	public static readonly int			ENDLESS_MAPID				= 1101;
	public static readonly int			BASE_RESURRECTION_COST		= 3;
	public static readonly int			BASE_GOLD_PRICE				= 4258;
	public static readonly int			BASE_DIAMOND_PRICE			= 2371;
	
	public static readonly string		WEB_SERVER_ROOT_URL			= (HOST ?? "www.gamestudio.example") + "/WebServerRoot_Code_3";
	
	public static readonly int			MIN_EXTERN_SCENE_ID			= 4;
	public static readonly int			SCENE_COUNT					= 15;
	public static readonly string		PackageName 				= "packedScene4-15.unity";
	public static readonly bool			AddScene					= false;

	public static readonly string		IAppPayAppKey				= "YOUR_IAPPPAY_APP_KEY";  
	public static readonly string		IAppPayAppID				= "YOUR_IAPPPAY_APP_ID";
	
	public static readonly int			MaxLevel					= 70;
	public static readonly float		DropItemInSce				= 20.0f;
	public static readonly string		ExperienceWeaponName		= "shotgun_2";
	public static readonly string		ExperienceWeaponType		= "shotgun";
	public static readonly int			DurationTime				= 12;
	public static readonly int			ExperienceWeaponId			= 22;
	public static readonly int			ExperienceWeaponDmg			= 200;
	public static readonly int			ReimburseGold				= 500;
	
	public static readonly int			ProperMapId					= 203;
	
	public static readonly int			UnLockBernardStars			= 26;
	public static readonly int			UnLockRubyStars				= 34;
	
	/// <summary>
	/// Indexed by slot: slots 0 and 1 need no stars, and slots 2 and 3 take the two star thresholds
	/// above.
	/// </summary>
	public static readonly int[]		UnLockStr					= new int[]{0, 0, UnLockBernardStars, UnLockRubyStars};
	
	public static readonly string		EndlessModeLevel			= "scene_11";
	public static readonly int			EndlessModeMapiD			= 1101;
	
	
	
	public static readonly int[]		CommodityMoney				= new int[1];			// 需要金钱
	/// <summary>
	/// The store tables here are parallel, so entry i of each describes the same package, from its
	/// diamond count to its prices and its store product name.
	/// </summary>
	public static readonly int[]		CommodityDiamondNum				= new int[]{ 25,105,275,600,1250,3200 };		// 钻石个数
	public static readonly int[]		CommodityMoneyCh				= new int[]{ 5,20,50,100,200,500 };			// 需要RMB
	public static readonly int[]		AddUpDiamondNum				= new int[]{30,105,275,600,1250,3200 };		// 累计获取
	public static readonly int[]		CommodityPreferential		= new int[]{ 0,15,40,110,260,610};		// 分享优惠
	public static readonly float[]	CommodityMoneyEn	= new float[]{0.99f,4.99f,9.99f,19.99f,41.99f,79.99f};
	public static readonly string[] CommodityNameStoreKit= new string[]{ "zombie_buy1","zombie_buy5","zombie_buy6","zombie_buy7","zombie_buy8","zombie_buy9"};
	public static readonly uint[] CommodityIDIAppPay = new uint[]{1, 2, 3, 4};
	
	/// <summary>
	/// Paired with CommodityGoldNum by index. Every entry trades at 160 gold per diamond, for
	/// example 10 for 1600.
	/// </summary>
	public static readonly int[]		PayDiamondForGold			= new int[]{ 10,100,200,500 };			// IAppPay金币个数
	public static readonly int[]		CommodityGoldNum			= new int[]{ 1600, 16000, 32000,80000 };			// 可兑换金币
	
	
	// 运营统计
	public static readonly string		UmengAppKey					= "YOUR_UMENG_APP_KEY";
	public static readonly string		UmengChannelName			= "AppStore";
	
	/// <summary>
	/// Maps the running platform to a name. The Windows player and editor share one name, and any
	/// other platform yields unknown.
	/// </summary>
	public static string PlatformPrefix
	{
		get
		{
			string platformStr = "unknown";
			switch (Application.platform)
			{
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
				{
					platformStr = "StandaloneWindows";
					break;
				}
			case RuntimePlatform.Android:
				{
					platformStr = "Android";
					break;
				}
			case RuntimePlatform.IPhonePlayer:
				{
					platformStr = "iPhone";
					break;
				}
			}
			return platformStr;
		}
	}
	
	private static Rect screenRect;
	public static Rect ScreenRect
	{
		get
		{
			// A zero width means the rect has not been built yet. It is created once from CsGUI.CX
			// and CsGUI.CY and then reused.
			if (screenRect.width == 0)
			{
				screenRect = new Rect(CsGUI.CX(200), CsGUI.CY(200), CsGUI.CX(500), CsGUI.CY(300));
			}
			return screenRect;
		}
	}
	
    /// <summary>
    /// A cubic level curve times the base damage, floored at 1 before truncation. Base 10 at level
    /// 10 gives 10 * 1.784 = 17.84, so 17. At level 1 the factor is about 0.699, which gives 6.
    /// </summary>
    public static int CalculateZombieAtkDmg(float baseDmg, int level)
    {
		return (int)(Mathf.Max(baseDmg * (0.00039f * level * level * level
            - 0.0037f * level * level + 0.118f * level + 0.584f), 1));
    }

    /// <summary>
    /// Level must be at least 1, since 0.8 * level goes into a logarithm. For base 100 at level 1,
    /// (0.0305 + 4 + 1) * 1200 * 0.0199 is about 120, and adding 6 gives 126.
    /// </summary>
    public static int CalculateZombieHealth(float baseHp, int level, float coeff = 0.8f)
    {
        return (int)(6 + baseHp * 12f * (Mathf.Pow(0.3f * level, 2.9f)  + 4 * level + 1) 
            * (0.09f * Mathf.Log(0.8f * level) + 0.04f));
    }
	
	/// <summary>
	/// Five diamonds plus one per 2.5 levels above the first, truncated. Level 1 gives 5, level 6
	/// gives 7 and level 11 gives 9.
	/// </summary>
	public static int AwardDiamond(int level)
	{
		return (int)(5 + (level - 1) / 2.5f);
	}
	
	public static void RefreshNotificationPush()
	{
	}
	
	public static void AdaptScreenOrientation()
	{
	}
}
