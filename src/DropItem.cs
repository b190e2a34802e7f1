/*
 * Decides what an object leaves behind when it receives OnDropItem. A roll against the drop table
 * for itemName picks at most one item, and gold is rolled either alongside it or only when no item
 * drops. Spawning is left to a drop method: in single play it instantiates the gold or item prefab
 * at the drop point, while on a server it sends a drop message with this object's network view ID.
 * Gold amounts grow with the current map level.
 */
using UnityEngine;

public class DropItemMethodBase {
    protected DropItem dropScript;
    public DropItemMethodBase(DropItem dropScript) {
        this.dropScript = dropScript;
    }

    public virtual void TryDropGold(int goldAmount) {}
    public virtual void TryDropItem(int itemID) {}
}

public class SingleDropItemImp : DropItemMethodBase {
    public SingleDropItemImp(DropItem dropScript) : base(dropScript) { }

    public override void TryDropGold(int goldAmount) {
        dropScript.CreateGoldDrop(goldAmount);
    }

    public override void TryDropItem(int itemID) {
        dropScript.CreateItemDrop(itemID);
    }
}

public class ServerDropItemImp : DropItemMethodBase {
    public ServerDropItemImp(DropItem dropScript) : base(dropScript) { }

    public override void TryDropGold(int goldAmount) {
        NetworkManager.Instance.SendProtocol( new DropGoldProto( dropScript.GetComponent<WNetworkViewBase>().ViewID, 0, goldAmount ), 0);
    }

    public override void TryDropItem(int itemID) {
        NetworkManager.Instance.SendProtocol( new DropItemProto( dropScript.GetComponent<WNetworkViewBase>().ViewID, 0, itemID ), 0);
    }
}

public class DropItem : MonoBehaviour {
    public string itemName;
    public Transform dropTransform;
    public float goldProb;
    public int goldAmount;
    public bool goldItemMutual = true;
    public DropItemMethodBase dropMethod;
    private int actualDropGold;
    public int ActualDropGold {
        get{
            if(actualDropGold == 0) {
                GlobalPlayerInfo g = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
                int level = StaticGameData.GetMapLevel(g.currentMapID, g.currentGameMode);
                // Cached on first read, with 0 meaning not yet computed; e.g. level 10 gives 0.1 +
                // 0.02 + 0.996 = 1.116, so 100 base gold becomes 111, and level 1 gives 0.999, so
                // 99.
                actualDropGold = (int)(goldAmount * (0.001f * level * level + 0.002f * level + 0.996));
            }
            return actualDropGold;
        }
        set {
            actualDropGold = value;
        }
    }

    public void OnDropItem() {
        
        if(dropMethod == null) {
            dropMethod = new SingleDropItemImp(this);
        }

        // With goldItemMutual off, gold is rolled on its own, before and apart from the item roll.
        if(!goldItemMutual && Random.value < goldProb)
            dropMethod.TryDropGold(ActualDropGold);

        if(!StaticGameData.DropItemObjMap.ContainsKey(itemName)) {
            if(goldItemMutual && Random.value < goldProb)
                dropMethod.TryDropGold(ActualDropGold);
            return;
        }

        // One roll walks the cumulative probabilities, e.g. items of 0.2 and 0.3 cover below 0.2
        // and below 0.5, so p = 0.4 drops the second item and p = 0.7 drops none.
        float p = Random.value;
        float probSum = 0;
        DropItemObject obj = StaticGameData.DropItemObjMap[itemName];
        foreach( ItemDropInfo drop in obj.DropItems ) {
            probSum += (drop.Probability);
            if(p < probSum ) {
                dropMethod.TryDropItem(drop.ItemID);

                return;
            }
        }
        // When exclusive, gold reuses the same roll, so it drops only when p is at least the total
        // item probability and below goldProb; with items totalling 0.5 and goldProb 0.8 that is a
        // 0.3 chance.
        if(goldItemMutual && p < goldProb) {
            dropMethod.TryDropGold(ActualDropGold);
        }
    }
    public GameObject CreateItemDrop(int itemID) {
        return CreateDrop("Item/DropItem_" + itemID);
    }

    public GameObject CreateGoldDrop(int goldAmount) {
        // Amounts of 50 or more use the second gold prefab; the Gold component then carries the
        // amount to the player.
        GameObject obj = CreateDrop((goldAmount >= 50) ? "Item/gold_2" : "Item/gold_1");
        obj.GetComponentInChildren<Gold>().gold = goldAmount;
        return obj;
    }

    /// <summary>
    /// Here itemName is a resource path, not the field of the same name; the drop appears at
    /// dropTransform when set, otherwise at this object.
    /// </summary>
    private GameObject CreateDrop(string itemName) {
        GameObject obj = Instantiate(Resources.Load(itemName)) as GameObject;
        if(dropTransform) 
            obj.transform.position = dropTransform.position;
        else
            obj.transform.position = transform.position;

        return obj;
    }

    
}
