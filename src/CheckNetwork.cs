/*
 * Lazily created singleton that tests connectivity. Check is a coroutine that starts a Unity Ping
 * to CsConst.CHECK_URL and polls it once per frame. It stops when the ping finishes or
 * CsConst.CHECK_TIMEOUT seconds pass, then records the outcome for callers to read through IsDone
 * and Available.
 */
using UnityEngine;
using System.Collections;

public class CheckNetwork {

    #region 单例模式
    private bool m_NetAvailable;				//是否有网

    /// <summary>
    /// 网络是否可用
    /// </summary>
    public bool Available
    {
        get { return m_NetAvailable; }
    }

    private bool m_IsDone;						//是否完成检查

    /// <summary>
    /// 检查是否完成
    /// </summary>
    public bool IsDone
    {
        get { return m_IsDone; }
    }

    private static CheckNetwork m_pInstance;

    public static CheckNetwork Instance
    {
        get 
        {
            if (m_pInstance == null)
            {
                m_pInstance = new CheckNetwork();
            }
            return m_pInstance;
        }
    }

    private CheckNetwork() { }
    #endregion
    System.Net.NetworkInformation.Ping pingSender;
    /// <summary>
    /// Set for the whole run, so a second Check started meanwhile exits at once and leaves the
    /// first run to write the results.
    /// </summary>
    private bool isChecking = false;

    public IEnumerator Check()
    {
        Debug.Log("CheckNet......................................");
        
        if (isChecking)
        {
            yield break;
        }

        isChecking = true;

        Ping ping = new Ping(CsConst.CHECK_URL);

        float startTime = Time.time;
        while (!ping.isDone && Time.time - startTime < CsConst.CHECK_TIMEOUT)
        {
            yield return null;
        }

        // Nothing sets m_IsDone back to false, so after the first finished check IsDone stays true
        // and later checks only change Available.
        if (ping.isDone)
        {
            m_IsDone = true;
            m_NetAvailable = true;
        }
        else
        {
            Debug.Log("failed");
            m_IsDone = true;
            m_NetAvailable = false;
        }

        isChecking = false;
        
    }
}
