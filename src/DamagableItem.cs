/*
 * Gives a scene object hit points that scale with the current map level. Incoming bullet and buff
 * damage becomes Life loss, with a hit-colour flash and a health bar. On destruction the object
 * plays a sound, updates a counter and requests a drop. Damage goes through a swappable
 * controller: the single-player one applies it straight to OnDamageApplying, while the server one
 * sums it per attacker's network view ID and sends the totals once a second from the coroutine
 * started when a controller is assigned. Destruction and drops are signalled with SendMessage, so
 * other components on the same object, such as DropItem, can respond.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DamagableItem : DamagableObject {
    public int objId;
    public float baseLife;
    public Color onHitColor; 
    public Color DamagedColor; 
    public Renderer mainRender;
    public AudioClip destroySound;
    public event OnHealthChange HealthChange;
    public GameObject healthBarPrefab;
    public Transform healthBarAnchor;
    protected GlobalPlayerInfo playerInfo;
    private DamagableItemController controller;
    /// <summary>
    /// Created lazily as the single-player controller when none was set; assigning a controller
    /// also starts the once-per-second damage report loop.
    /// </summary>
    public DamagableItemController Controller {
        get {
            if(controller == null)
                controller = new SingleDamagableItemController(this);
            
            return controller;
        }
        set {
            controller = value;
            StartCoroutine(InvokeDamageInfoSending());
        }
    }
    protected Color mainColor;
    protected HealthBar healthBar;      
    private float actualLife;
    /// <summary>
    /// Every set raises HealthChange with the fraction of the cached maximum, e.g. 250 of 1000
    /// reports 0.25; it divides by totalLife directly, so MaxLife must have been read first, which
    /// Awake does.
    /// </summary>
    public virtual float Life { 
        get { return actualLife;  } 
        set { 
            actualLife = value; 
            if( HealthChange != null)
                HealthChange(value / totalLife);
        }
    }
    private float totalLife;
    /// <summary>
    /// Computed from the level of the current map and game mode, then cached in totalLife; a value
    /// of 0 counts as not yet computed.
    /// </summary>
    public float MaxLife {
        get {
            if(totalLife == 0) {
                GlobalPlayerInfo g = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
                totalLife = CalculateMaxLife(StaticGameData.GetMapLevel(g.currentMapID, g.currentGameMode));
            }
            return totalLife;
        }
    }
    /// <summary>
    /// Subclasses override this to use another scaling curve; the base uses the zombie health
    /// formula with a 0.8 factor.
    /// </summary>
    protected virtual int CalculateMaxLife(int level) {
        return CsConst.CalculateZombieHealth(baseLife, level, 0.8f);
    }
    protected virtual void Awake() {
        if(destroySound != null && audio == null)
            gameObject.AddComponent<AudioSource>();
        
        if(audio != null)
            audio.Stop();
        
        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        // Reading MaxLife here fills the cache before any Life change divides by it.
        actualLife = MaxLife;
       
        // mainColor is what the hit flash restores; without mainRender the first child renderer's
        // colour is used.
        if(mainRender != null) 
            mainColor = mainRender.material.color;
        else
            mainColor = GetComponentInChildren<Renderer>().material.color;
        
        // The bar is placed at and follows healthBarAnchor, so that anchor must be set whenever a
        // prefab is; the HealthChange subscription keeps the bar in step with every Life change.
        if(healthBarPrefab != null) {
            GameObject obj = Instantiate(healthBarPrefab) as GameObject;
            obj.transform.position = healthBarAnchor.position;
            healthBar = obj.GetComponent<HealthBar>();
            healthBar.followTransform = healthBarAnchor;
            obj.SetActive(true);
            HealthChange += healthBar.SetHealth;
        }
    }
    protected void ApplyDamage(BuffDmgInfo buffDmg) {
        Controller.ApplyDamage(buffDmg);
    }
    protected void ApplyDamage(BulletInfo bulletHit) {
        Controller.ApplyDamage(bulletHit);
    }
    /// <summary>
    /// Only Player-tagged appliers hurt the base item, and once Life is below zero further hits are
    /// ignored. Destruction needs Life below zero, not at zero: with Life 10, a 10-point hit leaves
    /// 0 and only flashes.
    /// </summary>
    public virtual void OnDamageApplying(int dmg, GameObject applier) {
        try {
            if ( applier == null || applier.tag != "Player" || Life < 0)
                return;
        } catch { }

        Life -= dmg;

        if(Life < 0) {
            // SendMessage reaches every component on this object that has an OnItemDestroyed
            // method.
            SendMessage("OnItemDestroyed", applier, SendMessageOptions.DontRequireReceiver);
        } else {
            StartCoroutine(OnHitChangeColor());        
        }
    }
    /// <summary>
    /// The sound plays on a new separate object so it can outlast this one; DestroySoundObject
    /// removes it after the clip length, or at once if that object has no AudioSource.
    /// </summary>
    protected void PlayDestroySound() {
        if(destroySound != null) {
            GameObject soundObj = new GameObject("Sound");
            SoundFXController controller = soundObj.AddComponent<SoundFXController>();
            controller.PlayOneShot(destroySound);

            StartCoroutine(DestroySoundObject(soundObj));
        }
    }
    /// <summary>
    /// Restores mainColor after 0.1 s, and does nothing when mainRender is unset.
    /// </summary>
    protected virtual IEnumerator OnHitChangeColor() {
        if(mainRender == null)
            yield break;
        mainRender.material.color = onHitColor;
        yield return new WaitForSeconds(0.1f);
        
        mainRender.material.color = mainColor;
    }

    protected IEnumerator DestroySoundObject(GameObject soundObj) {
        if(soundObj.audio != null) {
            yield return new WaitForSeconds(destroySound.length);
        }
        if(soundObj != null)
            Destroy(soundObj);
    }
    
    /// <summary>
    /// Reached through SendMessage from OnDamageApplying; the OnDropItem message lets a DropItem
    /// component on the same object spawn loot.
    /// </summary>
    void OnItemDestroyed(GameObject applier) {
        PlayDestroySound();
        // 임무 수행: 부수기
        Counter.OnDestoryObj(objId);
        // 보상 아이템 떨구기 
        SendMessage("OnDropItem", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Calls the assigned controller every second while Life is above -1; the server controller
    /// sends and clears its sums, and the other controllers do nothing.
    /// </summary>
    IEnumerator InvokeDamageInfoSending() {
        while(Life > -1) {
            controller.SendDamageInfo();
            yield return new WaitForSeconds(1);
        }
    }
}


/// <summary>
/// Base strategy with empty methods; subclasses decide whether damage is applied locally or
/// collected for the network.
/// </summary>
public class DamagableItemController {
    protected DamagableItem damagableItem;
    
    public DamagableItemController(DamagableItem script) {
        this.damagableItem = script;
    }
    public virtual void ApplyDamage(BuffDmgInfo buffDmg) {}
    public virtual void ApplyDamage(BulletInfo bulletHit) {}
    public virtual void SendDamageInfo() {}
}

public class SingleDamagableItemController : DamagableItemController{
    public SingleDamagableItemController(DamagableItem script) : base(script) { }

    /// <summary>
    /// Damage is truncated to int before it is applied, e.g. 12.7 becomes 12.
    /// </summary>
    public override void ApplyDamage (BuffDmgInfo buffDmg) {
        damagableItem.OnDamageApplying((int)buffDmg.dmg, buffDmg.applier);
    }
    public override void ApplyDamage (BulletInfo bulletHit) {
        damagableItem.OnDamageApplying((int)bulletHit.dmg, bulletHit.shooter);
    }
}

public class ServerDamagableItemController : DamagableItemController {
    /// <summary>
    /// Damage summed per attacker view ID since the last report; it is cleared after each send.
    /// </summary>
    private Dictionary<uint, float> dmgSum = new Dictionary<uint, float>();
    private WNetworkViewBase netView;

    public ServerDamagableItemController(DamagableItem script) : base(script) {
        netView = script.GetComponent<WNetworkViewBase>();
    }

    public override void ApplyDamage (BuffDmgInfo buffDmg) {
        // The applier must carry a WNetworkViewBase, because its ViewID is the key.
        uint viewID = buffDmg.applier.GetComponent<WNetworkViewBase>().ViewID;
        if(!dmgSum.ContainsKey(viewID))
            dmgSum.Add(viewID, 0f);
        dmgSum[viewID] += buffDmg.dmg;
    }
    
    public override void ApplyDamage (BulletInfo bulletHit) {
        uint viewID = bulletHit.shooter.GetComponent<WNetworkViewBase>().ViewID;
        if(!dmgSum.ContainsKey(viewID))
            dmgSum.Add(viewID, 0f);
        dmgSum[viewID] += bulletHit.dmg;
    }
    public override void SendDamageInfo () {
        foreach(uint key in dmgSum.Keys) {
            // One ItemOnDamaged message per attacker, carrying this object's view ID, the
            // attacker's ID and the total truncated to int; e.g. hits of 4.5 and 3.8 from one
            // attacker send 8.
            NetworkManager.Instance.SendProtocol( new ItemOnDamaged( netView.ViewID, 0, key, (int)dmgSum[key]), 0);    
        }
        dmgSum.Clear();
    }
}
