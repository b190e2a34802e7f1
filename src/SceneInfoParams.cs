/*
 * Holds a text, a color and an integer timeout for scene info messages; GameStartOnLoad fills the
 * timeout with seconds.
 */
using UnityEngine;

public class SceneInfoParams
{
    private string manager;
    private Color color;
    private int timeOut;

    public SceneInfoParams(string manager, Color color, int timeOut)
    {
        this.manager = manager;
        this.color = color;
        this.timeOut = timeOut;
    }

    /// <summary>
    /// Carries the message text itself, as later passed to ShowSceneInfo.
    /// </summary>
    public string Manager
    {
        get { return this.manager; }
        set { this.manager = value; }
    }

    public Color Color
    {
        get { return this.color; }
        set { this.color = value; }
    }

    public int TimeOut
    {
        get { return this.timeOut; }
        set { this.timeOut = value; }
    }
}
