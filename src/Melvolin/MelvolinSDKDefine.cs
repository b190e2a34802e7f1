// SDK定义文件
// \CommonDefined 公用除协议外的定义

using System.Net;

namespace Melvolin
{
    /** Socket类型 @{ */
    public enum WitSocketType {
        /// <summary>
        /// NULL is the zero value, so an unassigned WitSocketType field holds it.
        /// </summary>
        NULL,
        TCP,       //TCP套接字
        UDP,       //UDP套接字
    };
    /// @}
    /** 会话类型 @{ */
    public enum WitSessionType {
        /// <summary>
        /// Likewise NULL is the zero value and default of WitSessionType.
        /// </summary>
        NULL,
        SERVER,    //服务器端会话
        CLIENT,    //客户端会话
        PEER,      //对等端会话
    };
    /// @}
    /** 会话状态 @{ */
    public enum SessionState {
        STATE_CLOSED,        //默认状态
        STATE_INITIALIZED,   //初始化完后的状态，此时创建了套接字
        STATE_ACTIVATED,     //加入到线程队列后的状态
        STATE_CLOSING,       //销毁时的状态
    };
    /// @}

    #region 异步回调
    public delegate bool WitConnectCB(WitAsyncConnectArgs pState);

    /// <summary>
    /// EndPoint here is the System.Net type, which the using directive imports.
    /// </summary>
    public delegate bool WitReceiveCB(int iSize, byte[] sBuffer, EndPoint sAddr, WitAsyncReciveArgs pState);

    public delegate bool WitAcceptCB(WitSocket sSocket, WitAsyncAcceptArgs pState);

    /// <summary>
    /// Unlike the other callbacks it gets no args object, only an int.
    /// </summary>
    public delegate bool WitSendCB(int iSend);
    #endregion
}
