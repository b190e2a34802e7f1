/*
 * Fills one achievement row: title and a description wrapped at width 280, reward label, star
 * rating, progress text and bar width, and a done or not-done look that switches between the
 * notLight texture and the green line.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveItemCenter : MonoBehaviour {

    public UILabel Title;
    public UILabel Context1;
    public UILabel DfiNum;
    public UILabel DoneTime;

    public UITexture MgreenLine;
    public UITexture AchievePic;

    public GameObject notLight;
    public GameObject PREgressBar_Fore;
    public GameObject Tu_Progressbar;


    public List<UITexture> Stars;

    public Texture starLight;

    /// <summary>
    /// Stars at index 0 through starNum-2 get the lit texture, so starNum 3 lights indices 0 and 1.
    /// starNum 1 disables every star, and higher indices keep their state.
    /// </summary>
    public void ShowStar(int starNum)
    {
        for (int i = 0; i < Stars.Count; i++)
        {
            if (starNum == 1)
            {
                Stars[i].enabled = false;
            }
        }

        for (int i = 0; i < Stars.Count; i++)
        {
            if (starNum == 1)
            {
                return;
            }
            else if (i <= starNum - 2)
            {
                Stars[i].enabled = true;
                Stars[i].mainTexture = starLight;
            }
        }
    }

    public void AchieveNotDone(bool isDone)
    {
        notLight.GetComponent<UITexture>().enabled = !isDone;
        MgreenLine.enabled = isDone;
    }


    public void SettingShowWord(string str1, string str2)
    {
        Title.text = str1;
        Context1.lineWidth = 280;
        Context1.multiLine = true;
        Context1.text = str2;
    }

    public void SettingProgressBarWord(string str, float width)
    {
        DoneTime.text = str;
        // A zero or negative width is raised to 0.1, so the bar's x scale never reaches zero.
        if (width <= 0)
        {
            width = 0.1f;
        }
        PREgressBar_Fore.transform.localScale = new Vector3(width, 15, 1);
    }
    
}
