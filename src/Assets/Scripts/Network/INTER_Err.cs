/*
 * Server error codes as ushort values: user errors 401 to 403 and a game-room error of 301.
 */
namespace Assets.Scripts.Network
{
    /// <summary>
    /// User Error
    /// </summary>
    public enum INTER_UserErr:ushort
    {
         USER_ILLICIT=401,//非法的用户，比如已经登录的用户又登录一次， 已经在游戏中的用户发送创建游戏房间的请求
         USER_MISS=402,//与数据库连接的时候遇到错误
         LOGIN_FAIL = 403
         
    }

    public enum INTER_GmErr:ushort
    {
        GM_NONENTITY=301,//游戏房间下无此实体
    }
}
