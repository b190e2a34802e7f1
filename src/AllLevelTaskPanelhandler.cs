/*
 * Builds the data for the level-start, battle-failure and low-stamina promotion panels, and
 * handles the purchases those panels lead to. Each public Show method first picks what to promote:
 * GetPromoteItem for the start and failure panels, DecideDiscountItem for the discount panel. It
 * then fills a panel data object from static game data and localized scripts and hands it to the
 * TaskStringAll component on the same GameObject. The picks and the discounted price stay in
 * fields, so BuyWeapon and BuyItemPack charge the discountPrice left by the latest
 * DecideDiscountItem call, debiting gold or diamonds on PlayerStoreData.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Linq;

public class AllLevelTaskPanelhandler : MonoBehaviour
{

        public Texture TuGold;
	public Texture TuDiamond;

        public  GameObject TaskSuccessPanel;
        public  GameObject TaskFailPanel;
        public  GameObject TaskShowPanel;
        public  GameObject CommoditymarketPanel;

        public  GameObject NotEnoughToPayPanel;
        public  GameObject UnLockCharacterPanel;

        /// <summary>
        /// Set by GetPromoteItem to a random on-sale item; the failure panel offers it when no
        /// weapon is shown.
        /// </summary>
        private  ItemData SaleItem;
        /// <summary>
        /// Shared by both pickers: GetPromoteItem and DecideDiscountItem each reset it to null and
        /// may fill it, so it holds the result of whichever ran last.
        /// </summary>
        private  WeaponData SaleWeapon;

        public  UILabel BtnWords;
        /// <summary>
        /// Confirm button of the weapon failure panel; TaskBattleSell points its UIButtonMessage at
        /// LevelTask1Close when showFiledPanel is true.
        /// </summary>
        public  GameObject BtnGobj;
    
        public  UILabel btnWords2;
        /// <summary>
        /// Confirm button of the item failure panel; TaskBattleSell points its UIButtonMessage at
        /// LevelTask2Close when showFiledPanel is true.
        /// </summary>
        public  GameObject btnGobj2;

        /// <summary>
        /// Discounted price computed in DecideDiscountItem. BuyWeapon and BuyItemPack charge this
        /// value rather than the listed price, so the discount offer must be prepared before a
        /// purchase.
        /// </summary>
        private int discountPrice;
        private  ItemPackData discountItem;
        private  WeaponData discountWeapon;

        private  MapTaskData maptaskData;
        private  List<TaskData> playertaskData;
        private  List<MissionData> missionData;
        /// <summary>
        /// Chance that the failure panel shows the weapon when one was found. The item is shown
        /// when Random.value exceeds this, so the default gives roughly 75% weapon and 25% item.
        /// </summary>
        public  float promoteWeaponRate = 0.75f;
        /// <summary>
        /// Chance that the discount panel keeps the weapon when discounted packs also exist; the
        /// weapon wins when Random.value is below this.
        /// </summary>
        public  float weaponDiscountRate = 0.25f;
    void Start()
    {
    }
    /// <summary>
    /// 根据关卡初始化开始关卡时候的背景图片
    /// </summary>
    /// <param name="mapID"></param>
    public void ShowStartTaskBattle(int mapID)
    { 
        GetPromoteItem();
                        GlobalPlayerInfo info=GlobalPlayerInfo.Instance;
                    // The scene index is the map ID divided by 100, minus one, so map 203 gives
                    // 203/100 - 1 = 1 and uses SceneDatas[1].
                    info.nextLevelName = StaticGameData.SceneDatas[mapID / 100 - 1].sceneName;
                    info.currentMapID = mapID;


        // Fills the map's task header, the player's progress per task and the mission definitions;
        // the helper methods below expect the two lists in matching order.
        TaskModule.Instance.GetDataByScene(mapID, out maptaskData,out playertaskData,out missionData);
        int[] recommend = StaticGameData.GetMapData(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID).Recommend;
        List<WeaponData> tuijianwuQiList = new List<WeaponData>();
        // Keeps only the recommended weapons the player can currently use.
        foreach(int weaponId in recommend)
        {
            if(PlayerStoreData.Instance.CanUseGun(weaponId))
            {
                tuijianwuQiList.Add(StaticGameData.GetWeaponData(weaponId));
            }
        }
        //根据地图数据显示数据
        Debug.Log("----------------------");
        LevelTaskPanelData panelData = new LevelTaskPanelData();

        // Random.Range with int bounds excludes the upper bound, so each index from 0 to Count-1
        // can be picked.
        WeaponData tuijianWeaponData = tuijianwuQiList[UnityEngine.Random.Range(0, tuijianwuQiList.Count)];
        panelData.TuijianCategory = ShopCategory.Weapon;
        panelData.weaponData = tuijianWeaponData;
        panelData.TuiJianID = tuijianWeaponData.id;
        panelData.TuiJianWuQi = (Texture)Resources.Load("Shop/bg_" + tuijianWeaponData.modelName);
        // The label shows the weapon's base power, power[0].
        panelData.TuijianWuQiStr = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower") + ":" + tuijianWeaponData.power[0];

        panelData.PanelSelf = TaskShowPanel;
        panelData.LevelTaskTitle = maptaskData.MissionTitle;

        panelData.TaskDes = maptaskData.MissionDescribe;
        panelData.TaskTokenCount = currMapTaskTokenCount(missionData);
        panelData.TaskMissionPics = currMapTaskTaskMissionPics(missionData);
        panelData.PerfectPicShow = currMapPerfectPicShow(playertaskData);
        panelData.LevelMissionStrs = currMapLevelMissionStrs(missionData);
        panelData.TaskNumbers = currMapTaskNumbers(playertaskData, missionData);
        GetComponent<TaskStringAll>().ShowLevelTaskPanel(panelData);       
    }

    /// <summary>
    /// 任务战斗失败时候调用该接口
    /// </summary>
    public void TaskBattleSell(bool showFiledPanel=false)
    {
        // showFiledPanel picks the headline, HaveTrouble or TryThis. When true, it also retargets
        // the confirm button to a close handler and relabels it Continue.
        string tipstr=null;
        if(showFiledPanel)
        {
             tipstr=StaticGameScripts.GetSceneScript("Global").GetScript("HaveTrouble");
        }
        else
        {
          tipstr=StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
        }
        Debug.Log("===========================");
        GetPromoteItem();
        // The item panel is used when no eligible weapon exists or the roll fails; the weapon
        // panel is used otherwise.
        if (SaleWeapon == null || UnityEngine.Random.value > promoteWeaponRate)
        {
             LevelTaskMission2Data mission = new LevelTaskMission2Data();
            mission.TuijianID = SaleItem.ItemID;
            mission.ShopCategory = ShopCategory.Package;
                    //需要设置一个道具的名字
                    mission.FailItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + SaleItem.ItemID);
            mission.TokenCount2 = SaleItem.Price.ToString();
                    mission.ItemDes = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + SaleItem.ItemID);

            mission.TuiGuangItemPic2 = (Texture)Resources.Load("Item/bg_" + SaleItem.ItemID);
            // BuyType 0 selects the gold icon and any other value the diamond icon, the same split
            // BuyItemPack uses when charging.
            mission.TokenPic2 = SaleItem.BuyType==0?TuGold:TuDiamond;

            mission.PanelSelf = TaskFailPanel;
            if(showFiledPanel){
                btnGobj2.GetComponent<UIButtonMessage>().functionName="LevelTask2Close";
                Debug.Log("道具礼包按钮重定向");
                   mission.BtnSureStr2=StaticGameScripts.GetSceneScript("Story").GetScript("Continue");
            }
            mission.BigTitle2=tipstr;
            GetComponent<TaskStringAll>().ShowLevelTaskMission2(mission);
        }
        else
        {
            LevelTaskMission1Data mission = new LevelTaskMission1Data();

            mission.TuijianID = SaleWeapon.id;
            mission.ShopCategory = ShopCategory.Weapon;

            // The gain is shown as power[1] with a plus sign.
            mission.ShaShangValue1 = "+" + SaleWeapon.power[1].ToString();
                    Debug.Log("mission1.ShaShangValue1 ="+mission.ShaShangValue1);
            mission.TokenCount1 = SaleWeapon.Price.ToString();
            mission.ItemDseName = SaleWeapon.WeaponName;
            mission.ItemDes1 = SaleWeapon.WeaponDescribe;


            // The weapon offer uses TaskSuccessPanel, while the item offer above uses
            // TaskFailPanel.
            mission.PanelSelf = TaskSuccessPanel;
            if(showFiledPanel){
                BtnGobj.GetComponent<UIButtonMessage>().functionName="LevelTask1Close";
                Debug.Log("武器礼包道按钮重定向");
                   mission.BtnSureStr1=StaticGameScripts.GetSceneScript("Story").GetScript("Continue");
            }
            mission.TuiGuangItemPic1 = (Texture)Resources.Load("Shop/bg_" + SaleWeapon.modelName);
            // payType 0 selects the gold icon, the same test BuyWeapon uses to pick the currency.
            mission.TokenPic1 = SaleWeapon.payType==0?TuGold:TuDiamond;
            mission.BigTitle1=tipstr;
            GetComponent<TaskStringAll>().ShowLevelTaskMission1(mission);
        }
    }

    /// <summary>
    /// 体力不足时候调用该方法
    /// </summary>
    public void ShowItemPromotion()
    {
        // After this call at most one of SaleWeapon and discountItem is non-null, because the pack
        // branch clears SaleWeapon; when both stay null, no panel is shown.
        DecideDiscountItem();
        //类型统一一下
        if (SaleWeapon != null && discountItem == null)
        {
            CheapSongData mission = new CheapSongData();
                                    mission.weaponData = SaleWeapon;
                    mission.shopCategory = ShopCategory.Weapon;
            mission.HaveItemStr = SaleWeapon.WeaponName + "X 1";
            mission.worthStr = SaleWeapon.Price.ToString();

            mission.ChaepWorthStr = discountPrice.ToString();
            // The discount appears as a negative percentage; for example, discount 20 shows
            // "-20%".
            mission.ChaepScaleStr = "-" + SaleWeapon.discount.ToString() + "%";
            mission.ChaepItemName = SaleWeapon.WeaponName;

            mission.ItemBigTu = (Texture)Resources.Load("Shop/bg_" + SaleWeapon.modelName);

            mission.PanelSelf = CommoditymarketPanel;
            mission.TokenPic =SaleWeapon.payType==0? TuGold:TuDiamond;
            GetComponent<TaskStringAll>().ShowCheapSongPanel(mission);
        }
        else if (SaleWeapon == null && discountItem != null)
        {
            CheapSongData mission = new CheapSongData();


            mission.packData = discountItem;
            mission.HaveItemStr = discountItem.Describe;
            mission.worthStr = discountItem.Price.ToString();

            mission.ChaepWorthStr = discountPrice.ToString();
            mission.ChaepScaleStr = "-" + discountItem.discountRate.ToString() + "%";
            mission.ChaepItemName = discountItem.ItemName;

            mission.ItemBigTu = (Texture)Resources.Load("Item/bg_" + discountItem.ItemID);

            mission.PanelSelf = CommoditymarketPanel;
            mission.TokenPic = TuDiamond;

            GetComponent<TaskStringAll>().ShowCheapSongPanel(mission);
        }
    }
    #region 一些方法
    /// <summary>
    /// Picks the failure-panel weapon and item. The weapon is the first one in the selected
    /// character's list that is on sale, not owned, stronger at base power than the equipped gun at
    /// its grade, and unlocked within five levels of the player. For example, at level 10 a
    /// LevelLock of 15 passes but 16 is skipped. SaleItem is then chosen at random from all items
    /// whose onSale is 1.
    /// </summary>
    private void GetPromoteItem()
    {
        SaleWeapon = null;
        SaleItem = null;
        //获取当前角色可购买的武器类型
        GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        //push gun with same attribute
        List<WeaponData> weaponDatas = StaticGameData.GetCharacterWeaponData(info.SelectedCharID);
        foreach (WeaponData weapon in weaponDatas)
        {
                                    if( weapon.onSale==0)
                                    {
                                        continue;
                                    }
            //自己有的 不显示
            if (PlayerStoreData.Instance.HasGun(weapon.id))
            {
                continue;
            }
                        CharacterArmData currgun=PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
                        // Compares the candidate's base power with the equipped gun's power at its
                        // current upgrade grade, so only stronger weapons are offered.
                        if(weapon.power[0]<=StaticGameData.GetWeaponData(currgun.id).power[currgun.grade])
                        {
                            continue;
                        }
            if(weapon.LevelLock-PlayerStoreData.Instance.Level>5)
            {
                continue;
            }

             SaleWeapon=weapon;
             break;
        }
                //取出所有道具
                List<ItemData> items = new List<ItemData>();
                foreach(ItemData itemData in StaticGameData.ItemList)
                {
                    if(itemData.onSale==1)
                    {
                        items.Add(itemData);
                    }

                }

        SaleItem = items[UnityEngine.Random.Range(0, items.Count)];

    }

    /// <summary>
    /// Chooses the discount offer and its price. The weapon candidate is the first shop weapon for
    /// the selected character that has a discount, beats the equipped gun's power, is not owned and
    /// is already unlocked. Pack candidates are all discounted packs whose levelLock is at or below
    /// the player's level. When both exist, the weapon is kept only if the weaponDiscountRate roll
    /// succeeds; otherwise a random pack replaces it.
    /// </summary>
    private void DecideDiscountItem()
    {
        SaleWeapon = null;
        discountItem = null;
        //武器限定
        CharacterShopData weaponsShops = StaticGameData.ShopWeapons[GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().SelectedCharID];
        WeaponData currentWeaponData = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
        int sh = currentWeaponData.power[PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];
        //根据词条取值 我只要一个可购买的武器
        foreach (int i in weaponsShops.weapons)
        {
            WeaponData shopwenpons = StaticGameData.GetWeaponData(i);
            if (shopwenpons.discount > 0 && shopwenpons.power[0]>sh && !PlayerStoreData.Instance.HasGun(i)  && PlayerStoreData.Instance.Level>=shopwenpons.LevelLock)
            {
                SaleWeapon = shopwenpons;
                break;
            }
        }

                //无论有没有折扣,物品礼包都会随机产生
                List<ItemPackData> itemPackLists = StaticGameData.ItemPackList;
                List<ItemPackData> itemP = new List<ItemPackData>();
                foreach (ItemPackData itemPack in itemPackLists)
                {
                    if (itemPack.discountRate>0 && itemPack.levelLock <= PlayerStoreData.Instance.Level)
                    {
                        itemP.Add(itemPack);
                    }
                }

        if (SaleWeapon != null && (itemP.Count == 0 || UnityEngine.Random.value < weaponDiscountRate))
        {
            // Example: Price 1000 with discount 20 gives (int)(1000 * 80 / 100.0f) = 800; the cast
            // drops any fraction.
            discountPrice = (int)(SaleWeapon.Price * (100 - SaleWeapon.discount) / 100.0f);
        }
        else if (itemP.Count > 0)
        {
            // Clears the weapon so ShowItemPromotion takes the pack branch.
            SaleWeapon = null;
            discountItem = itemP[UnityEngine.Random.Range(0, itemP.Count)];
            discountPrice = (int)(discountItem.Price * (100 - discountItem.discountRate) / 100.0f);

        }
    }

    /// <summary>
    /// Charges discountPrice in gold when BuyType is 0 and in diamonds otherwise. On success it
    /// grants the pack, refreshes the currency display and returns true. On a shortfall it opens
    /// the not-enough panel with 0 for gold or 1 for diamonds and returns false.
    /// </summary>
    public bool BuyItemPack(ItemPackData packData)
    {
        PlayerStoreData shopData = PlayerStoreData.Instance;
        if (packData.BuyType == 0)
        {
            if (shopData.Gold >= discountPrice)
            {
                shopData.Gold -= discountPrice;
                StoreItem(packData);
                CommonTools.UpdateToken();
                return true;
            }
            else
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(0);
                return false;
            }

        }
        else
        {
            if (shopData.Diamond >= discountPrice)
            {
                shopData.Diamond -= discountPrice;
                StoreItem(packData);
                CommonTools.UpdateToken();
                return true;
            }
            else
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Grants each pack element. IDs above 2000 are items added with their count; 2000 and below
    /// are bought as guns, one each, without using num.
    /// </summary>
    public void StoreItem(ItemPackData packData)
    {
        foreach (PackElement e in packData.elements)
        {
                                    if(e.elemID>2000)
                                    {
                                        PlayerStoreData.Instance.BuyItem(e.elemID, e.num);
                                    }
            else
                                    {//是武器
                                        PlayerStoreData.Instance.BuyGun(e.elemID);
                                    }
        }
    }

    /// <summary>
    /// A weapon the player already owns returns true with no charge. Otherwise it charges
    /// discountPrice in gold when payType is 0 and in diamonds otherwise, grants the gun and
    /// reports it to Counter. A shortfall opens the not-enough panel and returns false.
    /// </summary>
    public bool BuyWeapon(WeaponData weaponData)
    {
        PlayerStoreData shopData = PlayerStoreData.Instance;

        if (shopData.HasGun(weaponData.id))
        {
            return true;
        }

        if (weaponData.payType == 0)
        {
            if (shopData.Gold >= discountPrice)
            {
                shopData.Gold -= discountPrice;
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                Counter.OnGetWeapon();
                return true;
            }
            else
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(0);
                return false;
            }
        }
        else
        {
            if (shopData.Diamond >= discountPrice)
            {
                shopData.Diamond -= discountPrice;
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                Counter.OnGetWeapon();
                return true;
            }
            else
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(1);
                return false;
            }
        }
    }

    //获取当前任务的金币数
    private  List<string> currMapTaskTokenCount(List<MissionData> missionData1)
    {
        // One gold reward string per mission, in mission order.
        List<string> tokenCountList = new List<string>();
        for (int i = 0; i < missionData1.Count; i++)
        {
            tokenCountList.Add(missionData1[i].GainGold.ToString());
        }
        return tokenCountList;

    }

    //获取当前任务的图片icon
    private  List<Texture> currMapTaskTaskMissionPics(List<MissionData> missionData1)
    {
        List<Texture> imageList = new List<Texture>();
        for (int i = 0; i < missionData1.Count; i++)
        {
            // The texture path is built from the mission's Image field.
            Texture tf = (Texture)Resources.Load("Task/bg_Mission_" + missionData1[i].Image); //图片
            imageList.Add(tf);
        }
        return imageList;
    }

    //获取当前任务的完美标志
    private  List<bool> currMapPerfectPicShow(List<TaskData> playertaskData1)
    {
        // True only for tasks in the Finished state.
        List<bool> perfectPicShow = new List<bool>();
        for (int i = 0; i < playertaskData1.Count; i++)
        {
            if (playertaskData1[i].State == TaskState.Finished) // 任务已经完成
            {
                perfectPicShow.Add(true);
            }
            else
            {
                perfectPicShow.Add(false);
            }

        }
        return perfectPicShow;
    }

    //获取当前任务
    private  List<string> currMapLevelMissionStrs(List<MissionData> missionData1)
    {
        List<string> missionStrs = new List<string>();
        for (int i = 0; i < missionData1.Count; i++)
        {
            missionStrs.Add(missionData1[i].Des);
        }
        return missionStrs;
    }

    //获取当前任务
    private  List<string> currMapTaskNumbers(List<TaskData> playertaskData1, List<MissionData> missionData1)
    {
        // Progress text is Arg/ObjValue2, so 3 done out of 10 gives "3/10". playertaskData is
        // indexed by mission position, so it must be at least as long as missionData.
        List<string> taskArgs = new List<string>();
        for (int i = 0; i < missionData1.Count; i++)
        {
            string s = playertaskData1[i].Arg + "" + "/" + "" + missionData1[i].ObjValue2;
            taskArgs.Add(s);
        }
        return taskArgs;
    }
    #endregion

}
