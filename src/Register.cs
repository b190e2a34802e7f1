/*
 * Builds one default instance of each message class and hands it to
 * WitProtocolManager.Instance.Register. The calls are grouped as common, lobby, battle, zombie,
 * spawn, item drop, error and room-related messages. They run in the listed order, and nothing is
 * returned or checked.
 */
using Melvolin;

public class Register
{
    /// <summary>
    /// Each instance comes from the constructor with no arguments, so it carries default field
    /// values. For example, CommonProtocol (type 101) is registered with an empty byte block, and
    /// EnterRoomRespond with id 0 and slot -1.
    /// </summary>
    public static void RegisterProtocol()
    {
		// Common
		WitProtocolManager.Instance.Register(new CommonProtocol());

		// ZobbyLobby
		WitProtocolManager.Instance.Register(new RequestRoom());
		WitProtocolManager.Instance.Register(new RequestRoomRe());
		WitProtocolManager.Instance.Register(new CreateRoom());
		WitProtocolManager.Instance.Register(new CloseRoom());
		WitProtocolManager.Instance.Register(new RoomSync());
		WitProtocolManager.Instance.Register(new RequestIP());
		WitProtocolManager.Instance.Register(new RespondIpRequest());
		// The lobby messages defined alongside take type numbers 251, 252, 253, 256 and 257,
		// passed to the WitProtocol base by their constructors.
		WitProtocolManager.Instance.Register(new EnterRoomRequire());
		WitProtocolManager.Instance.Register(new EnterRoomRespond());
		WitProtocolManager.Instance.Register(new PlayerEnterRoom());
		WitProtocolManager.Instance.Register(new PlayerLeaveRoom());
		WitProtocolManager.Instance.Register(new EnterGameScene());

		// ZobbyBattle
		WitProtocolManager.Instance.Register(new FinishLoading());
		WitProtocolManager.Instance.Register(new StartBattle());
		WitProtocolManager.Instance.Register(new FinishGame());
		WitProtocolManager.Instance.Register(new FailedGame());
		WitProtocolManager.Instance.Register(new PlayerDisconnected());
		WitProtocolManager.Instance.Register(new PlayerMoveSync());
		WitProtocolManager.Instance.Register(new PlayerShootSync());
		WitProtocolManager.Instance.Register(new PlayerTransformSync());
        WitProtocolManager.Instance.Register(new PlayerUseSkill());
        WitProtocolManager.Instance.Register(new PlayerUseItem());
        WitProtocolManager.Instance.Register(new PlayerResurrection());
        WitProtocolManager.Instance.Register(new PlayerGetBuff());
        WitProtocolManager.Instance.Register(new PlayerGetGold());
        WitProtocolManager.Instance.Register(new PlayerGetHeal());
        WitProtocolManager.Instance.Register(new PlayerHurt());
        WitProtocolManager.Instance.Register(new PlayerStartDying());
        WitProtocolManager.Instance.Register(new PlayerKillZombie());
        WitProtocolManager.Instance.Register(new PlayerLevelUp());

        // Zombie
        WitProtocolManager.Instance.Register(new ZombieTransformSync());
        WitProtocolManager.Instance.Register(new ZombieStateChange());
        WitProtocolManager.Instance.Register(new ZombieBulletHurt());
        WitProtocolManager.Instance.Register(new ZombieBuffHurt());
        WitProtocolManager.Instance.Register(new ZombieSetTarget());
        WitProtocolManager.Instance.Register(new ZombieAddBuff());
        WitProtocolManager.Instance.Register(new ZombieWonderDir());

        // Zombie spawn
        WitProtocolManager.Instance.Register(new SpawnZombieProto());

        // GoodsDrop
        WitProtocolManager.Instance.Register(new ItemOnDamaged());
        // With the spawn and damage messages registered just above, these use 451 to 455: zombie
        // spawn, item damage, gold drop, item drop and scene item naming.
        WitProtocolManager.Instance.Register(new DropGoldProto());
        WitProtocolManager.Instance.Register(new DropItemProto());
        WitProtocolManager.Instance.Register(new SetSceneItemID());

		// Errors
		WitProtocolManager.Instance.Register(new ErrNotify());

	    // 登录相关
	    WitProtocolManager.Instance.Register(new EnterGame());
	    WitProtocolManager.Instance.Register(new ReqCreateRoom());
	    WitProtocolManager.Instance.Register(new CreateRoomRe());
	    WitProtocolManager.Instance.Register(new ReqJoinRoom());
	    WitProtocolManager.Instance.Register(new JoinRoomRe());
	    WitProtocolManager.Instance.Register(new ReqExitRoom());
	    WitProtocolManager.Instance.Register(new ExitRoomRe());
	    WitProtocolManager.Instance.Register(new ReqReady());
	    WitProtocolManager.Instance.Register(new ReadyRe());
	    WitProtocolManager.Instance.Register(new ReqCancelReady());
	    WitProtocolManager.Instance.Register(new CancelReadyRe());
	    WitProtocolManager.Instance.Register(new ReqStartGame());
	    WitProtocolManager.Instance.Register(new StartGameRe());
	    WitProtocolManager.Instance.Register(new ReqEndGame());
	    WitProtocolManager.Instance.Register(new EndGameRe());
	    WitProtocolManager.Instance.Register(new ReqTransmitGame());
	    WitProtocolManager.Instance.Register(new RoomAddOne());
	    WitProtocolManager.Instance.Register(new SyncAllRooms());
	    WitProtocolManager.Instance.Register(new UploadPlayerInfo());
	    WitProtocolManager.Instance.Register(new ReqPlayerInfo());
	    WitProtocolManager.Instance.Register(new SyncPlayerInfo());
	    WitProtocolManager.Instance.Register(new LobbyAddRoom());
	    WitProtocolManager.Instance.Register(new LobbySubRoom());
	    WitProtocolManager.Instance.Register(new LobbyUpdateRoom());
	    WitProtocolManager.Instance.Register(new ReqUpdateRoom());
	}
}
