/*
 * Shows the first-recharge reward panel and grants its rewards. ShouChongItem holds one reward's
 * icon, count text, item id and type. GetAllChongZhiItem walks the reward list and, by type,
 * grants a weapon, adds to an item count, or adds gold or diamonds in PlayerStoreData. It then
 * refreshes the token display, hides both buttons and marks the prize as collected.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One reward entry. ShouChongItemNum is text, but items, gold and diamonds parse it as an integer,
/// so it must hold digits.
/// </summary>
public class ShouChongItem
{
    private int id;
    private int itemId;
    private ShouChongItemType itemType;


    private Texture _shouChongTexture;
    private string _shouChongItemNum;

    public Texture ShouChongTexture { get { return _shouChongTexture; } set { _shouChongTexture = value; } }
    public string ShouChongItemNum { get { return _shouChongItemNum; } set { _shouChongItemNum = value; } }
    public int Id { get { return id; } set { id = value; } }
    public int ItemId { get { return itemId; } set { itemId = value; } }
    public ShouChongItemType ItemType { get { return itemType; } set { itemType = value; } }

}
public class FirstChongZhiPanel : MonoBehaviour 
{
    public List<GameObject> PrizeLists;

    public GameObject GetBtn;
    public GameObject chongZhiBtn;
    public GameObject LoginButton;
    public GameObject FirstButton;


    public UILabel IderStr;
    public UILabel chongzhi;
    public UILabel Renyi;
    public UILabel Song;
    public UILabel Context01;
    public UILabel BigBag;
    public UILabel Context02;
    public UILabel btnGetStr;
    public UILabel btnChongZhi;

    public Texture goldPic;
    public Texture DfiPic;

    private List<ShouChongItem> shouChong;

    private int commodityIndex;
    public UILabel PanelTitle;
    void Start()
    {
        
        IderStr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("MyIder");
        chongzhi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("YouChongZhi");
        Renyi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("RandromMoney");
        Song.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("SongStr");
        // The Diamonds script text is used as a format string with the fixed amount 588 as its
        // argument.
        Context01.text = string.Format(StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds"), "588");
        BigBag.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("BigGiftBag");
        Context02.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongZhi");
        btnGetStr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("LingQu");
        btnChongZhi.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongBtn");
        PanelTitle.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");
        FirstButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");

    }

    /// <summary>
    /// 初始化界面内容
    /// </summary>
    void InitPanelItem(List<ShouChongItem> jiangpin)
    {
        // Reward j goes to the scene object Tu_gift(j+1) and to the label under the first child of
        // PrizeLists[j]. The list passed in needs at least as many entries as PrizeLists.
        int i = 0;
        for (int j = 0; j < PrizeLists.Count; j++)
        {
            i = j + 1;
             GameObject.Find("Tu_gift" + i).GetComponent<UITexture>().mainTexture = jiangpin[j].ShouChongTexture;
            PrizeLists[j].transform.GetChild(0).GetComponentInChildren<UILabel>().text = jiangpin[j].ShouChongItemNum;
        }
    }


    /// <summary>
    /// 领取所有的首充 
    /// </summary>
    public void GetAllChongZhiItem()
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        // Types other than the four handled are skipped.
        for(int i =0;i < shouChong.Count;i++)
        {
            Debug.Log("shouChongId"+shouChong[i].ItemId);
            if (shouChong[i].ItemType == ShouChongItemType.Weapon)
            {
                SyncWeaponData(shouChong[i].ItemId);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.Item)
            {
                SyncItemData(shouChong[i]);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.gold)
            {
                SyncTokenData(int.Parse(shouChong[i].ShouChongItemNum), true);
            }
            else if (shouChong[i].ItemType == ShouChongItemType.diamond)
            {
                SyncTokenData(int.Parse(shouChong[i].ShouChongItemNum), false);
            }
        }
        // Runs after all rewards are granted, so the token display shows the final totals.
        CommonTools.UpdateToken();//实时更新token
        GetBtn.SetActive(false);
        chongZhiBtn.SetActive(false);
        PlayerStoreData.Instance.PrizeLingQuState = true;
       
    }


    //道具处理
    void SyncItemData(ShouChongItem GetItem)
    {
        Debug.Log("领取道具");
        if(PlayerStoreData.Instance.HasItem(GetItem.ItemId))
        {
            // An owned item only has its count raised; an unowned one is bought with the reward
            // count.
            PlayerStoreData.Instance.GetItem(GetItem.ItemId).number += int.Parse(GetItem.ShouChongItemNum);
        }
        else
        {
            PlayerStoreData.Instance.BuyItem(GetItem.ItemId,int.Parse(GetItem.ShouChongItemNum));
        }

    }
    void SyncWeaponData(int WeaponID)
    {
        // A weapon already owned is left as is, so repeating the grant adds nothing.
        if(!PlayerStoreData.Instance.HasGun(WeaponID))
        {
            Debug.Log("领取武器");
            PlayerStoreData.Instance.BuyGun(WeaponID);
        }
    }
    void SyncTokenData(int Token,bool isGold)
    {
        if(isGold)
        {
            PlayerStoreData.Instance.Gold += Token;
        }
        else
        {
            PlayerStoreData.Instance.Diamond += Token;
        }
        // Saved after each token grant; the weapon and item paths here do not call SaveData.
        PlayerStoreData.Instance.SaveData();//本地数据存储
    }
}
