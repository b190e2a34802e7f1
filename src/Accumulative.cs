/*
 * Opens the assigned reward panel under FunctionPanelParent at z -400 with unit scale, then
 * destroys this object's parent, closing the panel it sits in.
 */
using UnityEngine;

public class Accumulative : MonoBehaviour {
   
   //对应的奖励面板
   public GameObject AccumulativePanel;
	
   /// <summary>
   /// 显示对应的奖励面板
   /// </summary>
   void ShowAccumulativePanel ()
   {
       GameObject panel = Instantiate(AccumulativePanel) as GameObject;
       panel.transform.parent = GameObject.Find ("FunctionPanelParent").transform;
       panel.transform.localPosition = new Vector3(0,0,-400);
       panel.transform.localScale = new Vector3(1,1,1);
       Destroy(gameObject.transform.parent.gameObject);
   }
}
