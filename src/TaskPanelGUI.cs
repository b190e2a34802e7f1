/*
 * Task panel hooks for the GUI pass: OnGUI and OnInScene have empty bodies, and OnEnterScene draws
 * one empty-text label using CsGUI.CRect with all-zero arguments.
 */
using UnityEngine;

/// <summary>
/// Task GUI
/// </summary>
public class TaskPanelGUI
{
    string m_sTarget;
    string m_sReward;
    string m_sFinished;

    private HorizontalTouchSlidePanel roomShowcasePanel; 

    public void OnGUI(int iSceneId)
    {
    }

    public void OnEnterScene()
    {
        GUI.Label(CsGUI.CRect(0, 0, 0, 0, UIRelative.AllRelative), string.Empty);
    }

    public void OnInScene()
    {
        
    }
}
