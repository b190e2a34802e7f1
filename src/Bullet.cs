/*
 * Moves a projectile straight along its forward axis and rolls it on enable so that its flat side
 * faces the main camera. On trigger contact it sends its BulletInfo as an ApplyDamage message and
 * spawns a hit effect. Turning the component off, whether because the lifetime ran out or because
 * of a hit, runs OnDisable. OnDisable then deactivates the GameObject for reuse or destroys it,
 * depending on destroyOnHit.
 */
using UnityEngine;

[System.Serializable]
public class BulletInfo
{
    public float dmg;
    public GameObject shooter;
	public Vector3 direction;
	public int effect;  //子弹效果，0为无效果
}


public class Bullet : MonoBehaviour
{
    public float speed;
    public float lifeTime;
    public bool canPenetrate;
    public BulletInfo bulletInfo;
    public LayerMask damageObjectLayer;
    public GameObject sparkelPrefab;
    public GameObject bloodSprayPrefab;
    protected float timeCounter;
    public LayerMask ignoreLayers;
    public bool canKillPlayer;
    public bool billbroad;
    public bool destroyOnHit;
    GameObject sparkelObj;
    GameObject bloodSprayObj;
    protected void Awake()
    {
        if (!destroyOnHit)
        { }
    }

    void OnEnable()
    {
        timeCounter = lifeTime;
        Vector3 screenDirInBulletCoordinateSystem = transform.InverseTransformDirection(Camera.mainCamera.transform.forward);
        // Rolls the bullet about its own forward axis by an angle whose tangent is -x/y of the
        // camera direction in bullet space, which brings that direction's local x to zero.
        // 57.29578 turns the radians from Atan into degrees. Example: a local direction of (1, 1,
        // z) gives Atan(-1), so a roll of -45 degrees.
        float offsetDegree = 57.29578f * Mathf.Atan(-screenDirInBulletCoordinateSystem.x / screenDirInBulletCoordinateSystem.y);
        Quaternion rotation = Quaternion.AngleAxis(offsetDegree, Vector3.forward);
        transform.rotation *= rotation;
        bulletInfo.direction = transform.forward;
    }

    protected virtual void OnDisable()
    {
        if (!destroyOnHit)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    protected virtual void Update()
    {
        if (timeCounter <= 0)
        {
            // This runs on the frame the lifetime reaches zero. The move below still happens on
            // that frame, and then OnDisable takes the bullet out.
            enabled = false;
        }
        timeCounter -= Time.deltaTime;
        transform.position += transform.forward * Time.deltaTime * speed;
        if (billbroad)
        {
            transform.GetChild(0).LookAt(Camera.mainCamera.transform);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == bulletInfo.shooter)
        {
            return;
        }
        // Turns the layer index into its mask bit so it can be tested against LayerMask values,
        // e.g. layer 8 becomes 256.
        int layer = 1 << other.gameObject.layer;
        if ((layer & ignoreLayers.value) > 0)
        {
            return;
        }

        if (!canPenetrate)
        {
            enabled = false;
        }

        if ((damageObjectLayer.value & layer) > 0 || canKillPlayer && other.gameObject.layer == LayerMask.NameToLayer("otherPlayer"))
        {
            if (other.gameObject.layer != LayerMask.NameToLayer("damagableItem"))
            {
                ShowBloodSpray();
            }
            else
            {
                ShowSparkle();
            }
            other.gameObject.SendMessage("ApplyDamage", bulletInfo, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            ShowSparkle();
            // Anything outside the damage layers stops the bullet even when canPenetrate is set.
            enabled = false;
        }
    }

    protected void ShowSparkle()
    {
        // Faces the effect back along the incoming path, while the blood spray keeps its prefab's
        // rotation.
        sparkelObj = Instantiate(sparkelPrefab, transform.position, Quaternion.LookRotation(-transform.forward)) as GameObject;
        sparkelObj.AddComponent<DestroyInTime>();
    }

    protected void ShowBloodSpray()
    {
        bloodSprayObj = Instantiate(bloodSprayPrefab, transform.position, bloodSprayPrefab.transform.rotation) as GameObject;
        bloodSprayObj.AddComponent<DestroyInTime>();
    }
}
