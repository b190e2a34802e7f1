/*
 * Draws task and achievement notifications on top of the game GUI. TaskProcessNotify shows a
 * one-line progress text for the latest task for CsConst.PROCESS_NOTIFY_LAST seconds, and a newer
 * call replaces it. TaskFinishNotify, which AchieveModule reaches through SendMessage, plays a
 * sound and queues a finish banner. OnGUI shows only the banner at the head of the queue. That
 * banner's timer starts on its first draw, and the banner is removed once
 * CsConst.FINISH_NOTIFY_LAST seconds have passed, so banners play one after another.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotifyGUI : MonoBehaviour {
    public Texture texTaskBg;
    public Texture texGold;
    public Texture texDiamond;
    public Color textColor;
    public Font font;
    public SoundFXController soundPlayer;
    public AudioClip taskFinishSound;

    /// <summary>
    /// Icons are cached by id after a successful load; missing icons are not cached, so they are
    /// loaded again on each call.
    /// </summary>
    private Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
    private NotifyData m_sNotityData = null;
    private float m_fProcessBeginTime = float.MaxValue;
    private GUIStyle textStyle = new GUIStyle();

    private List<FinishNotify> m_vFinishNotify = new List<FinishNotify>();

    public void Start() {
        textStyle.normal.textColor = Color.green;
        textStyle.fontSize = (int)CsGUI.CY(25f);
        textStyle.fontStyle = FontStyle.Bold;
        textStyle.font = font;
        textStyle.wordWrap = true;

        // The counter is static, so only the first instance to start survives scene loads.
        if (instanceCount == 0) {
            DontDestroyOnLoad(this.gameObject);
        }
        instanceCount++;
    }

    private class FinishNotify {
        public float StartTime;
        public NotifyData Task;
    }

    public void OnGUI() {
        // The negative depth draws this GUI above GUI with a higher depth.
        GUI.depth = -10;
        //渲染任务进度条
        if (m_sNotityData != null && (Time.realtimeSinceStartup - m_fProcessBeginTime) <= CsConst.PROCESS_NOTIFY_LAST) {
            CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.green, TextAnchor.MiddleLeft);
            GUI.Label(CsGUI.CRect(430, 570, 200, 50f, UIRelative.AllRelative), m_sNotityData.TaskName + "\t" + m_sNotityData.CurCount + "/" + m_sNotityData.ObjectCount, textStyle);
        }

        if (m_vFinishNotify.Count > 0) {

            //------------check Time to remove---------
            if (m_vFinishNotify[0].StartTime < Time.realtimeSinceStartup - CsConst.FINISH_NOTIFY_LAST) {
                m_vFinishNotify.RemoveAt(0);
            }
            if (m_vFinishNotify.Count > 0) {
                //防止时间倒退
                if (m_vFinishNotify[0].StartTime > Time.realtimeSinceStartup) {
                    m_vFinishNotify[0].StartTime = Time.realtimeSinceStartup;
                }
                //------------check Time to remove end---------
                FinishNotify notify = m_vFinishNotify[0];

                //绘制背景
                GUI.DrawTexture(CsGUI.CRect(273, 483, 478, 168, UIRelative.AllRelative), texTaskBg);

                CsUtil.AdjustGUIStyle(ref textStyle, 28, Color.white, TextAnchor.MiddleCenter);
                //绘制 ”任务完成
				if (notify.Task.Type == NotifyType.Task) {
					GUI.Label(CsGUI.CRect(273, 478, 478, 50f, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("AchievePanel").GetScript("TaskNotify"), textStyle);
				} else {
					GUI.Label(CsGUI.CRect(273, 478, 478, 50f, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("AchievePanel").GetScript("AchieveNotify"), textStyle);
				}
				

                //绘制任务ICON
                GUI.DrawTexture(CsGUI.CRect(330, 540, 71, 73, UIRelative.AllRelative), GetTaskIcon(notify.Task.TaskIcon));

                //绘制任务名称
                CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.green, TextAnchor.UpperLeft);
                GUI.Label(CsGUI.CRect(425, 535, 276, 67, UIRelative.AllRelative), notify.Task.TaskName, textStyle);

                //绘制金币图标
                Texture icon;
                // Task banners show the gold icon and all other types show the diamond icon; both
                // display the Gold field.
                if (notify.Task.Type == NotifyType.Task) {
                    icon = texGold;
                } else {
                    icon = texDiamond;
                }

                GUI.DrawTexture(CsGUI.CRect(580, 572, 50, 50, UIRelative.AllRelative), icon);

                //绘制金币数量
                CsUtil.AdjustGUIStyle(ref textStyle, 25, textColor, TextAnchor.UpperLeft);
                GUI.Label(CsGUI.CRect(630, 582, 100, 50, UIRelative.AllRelative), "x" + notify.Task.Gold, textStyle);
            }
        }
    }

    private static int instanceCount = 0;

    void Update() {

    }

    //任务进度通知    
    public void TaskProcessNotify(NotifyData task) {
        // Restarts the display window; the previous progress text is replaced.
        m_fProcessBeginTime = Time.realtimeSinceStartup;
        m_sNotityData = task;
        Debug.Log("NotifyData cur Count" + task.CurCount);
    }

    public void TaskFinishNotify(NotifyData task) {
        Debug.Log((soundPlayer == null) + " | " + (taskFinishSound == null));
        // The sound plays when the banner is queued, not when it appears.
        soundPlayer.PlayOneShot(taskFinishSound, 0);
        FinishNotify notify = new FinishNotify();
        // float.MaxValue marks a banner that has not been drawn yet.
        notify.StartTime = float.MaxValue;
        notify.Task = task;
        m_vFinishNotify.Add(notify);
        Debug.Log("Add TaskFinishNotify");
    }

    public Texture GetTaskIcon(int id) {
        if (!taskIconMap.ContainsKey(id)) {
            Texture icon = Resources.Load("Task/bg_mission_" + id) as Texture;
            if (icon != null) {
                taskIconMap.Add(id, icon);
            } else {
                // Returns null for a missing icon, which DrawTexture receives as is.
                return null;
            }
        }
        return taskIconMap[id];
    }
}
