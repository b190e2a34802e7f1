/*
 * Base for tutorial guides that count phases from 0 to totalPhase. The constructor begins phase 0,
 * and each successful OnOperationComplete moves one phase on. Reaching totalPhase completes the
 * guide and unregisters it from the manager. Subclasses override OnBeginPhase to show each step.
 */
using UnityEngine;

public class GuideProcessBase
{
	protected int phase;
	
	private GuideIdentifier id;
	
	protected GuideManager manager;
	
	protected int nextPhase = 1;
	
	protected int totalPhase = 1;
	
	protected GuideProcessBase(GuideManager manager, GuideIdentifier identifier, int totalPhase)
	{
		this.manager = manager;
		id = identifier;
		this.totalPhase = totalPhase;
		if(Application.loadedLevelName == "SelectLevel")
         {
             GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(true);
         }
		// This virtual call runs the subclass override before the subclass constructor body has
		// run.
		OnBeginPhase(0);
	}
	
	public GuideIdentifier ID
	{
		get
		{
			return id;
		}
	}
	
	public int Phase
	{
		get
		{
			return phase;
		}
	}
	
	/// <summary>
	/// 指导完成
	/// </summary>
	public virtual void OnGuideComplete()
	{
		GuideUI.Instance.enabled = false;
		manager.UnRegisterGuideProcess(ID);
		if (Application.loadedLevelName == "SelectLevel")
		{
			GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(false);
		}
	}
	
	/// <summary>
	/// 指导中操作完成
	/// 如果超时，则指导失效
	/// </summary>
	/// <param name='timeout'>
	/// Timeout.
	/// </param>
	public virtual void OnOperationComplete(bool timeout = false)
	{
		if (timeout)
		{
			phase = -1;
			GuideUI.Instance.enabled = false;
		}
		else
		{
			// With totalPhase 2, the first call sets phase 1 and begins it, and the second sets
			// phase 2 and completes. A timeout sets phase to -1 but leaves nextPhase alone, so a
			// later success resumes from there.
			phase = nextPhase;
			++nextPhase;
			if (phase == totalPhase)
			{
				OnGuideComplete();
			}
			else
			{
				if(Application.loadedLevelName == "SelectLevel")
		         {
		             GameObject.Find("FunctionPanelParent").GetComponent<SelectLevelNGUIPanel>().SetPanelBack(true);
		         }
				OnBeginPhase(phase);
				Debug.Log("guide start ");
			}
		}
	}
	
	protected virtual void OnBeginPhase(int phase)
	{
	}
}
