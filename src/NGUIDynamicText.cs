/*
 * Forwards text, colour, font size, anchor and alignment to the first TextMesh on this object or
 * its children, found in Awake. Only Text can be read back, and setters used before Awake have no
 * mesh to write to.
 */
using UnityEngine;

public class NGUIDynamicText : MonoBehaviour
{
    string text;
    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            textMesh.text = text;
        }
    }



    public Color color
    {
        set
        {
            textMesh.renderer.material.color = value;
        }
    }

    public int FontSize
    {
        set
        {
            textMesh.fontSize = value;
        }
    }

    public TextAnchor anchor

    {
        set
        {
            textMesh.anchor = value;
        }
    }

    public TextAlignment alignment

    {
        set
        {
            textMesh.alignment = value;
        }
    }


    TextMesh textMesh;
    void Awake()
    {
        textMesh = GetComponentInChildren<TextMesh>();
    }
}
