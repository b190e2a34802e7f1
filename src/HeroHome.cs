/*
 * Builds the selected hero's display data and a static 3D model for showing. AllHero assembles a
 * fresh HeroMan from stored character data, localized scripts and the hero's SkillType 1 skills,
 * then creates a model through CreateModelForShow. Model creation loads the character prefab that
 * matches the equipped gun's weapon type, switches off its gameplay components, and swaps the
 * prefab's guns for the equipped weapon's model.
 */
using System.Collections.Generic;
using UnityEngine;

//主页中控制好汉的类
public class HeroHome : MonoBehaviour
{
    public static string CharModelBasePath
    {
        get { return "Battle/"; }
    }

    public static string GunModelBasePath
    {
        get { return "Weapons/weapon_"; }
    }

    private HeroMan _allHero;
    private int _heroId;
    #region all人物属性
    public HeroMan AllHero
    {
        // Each read builds a new HeroMan and instantiates a new model. HeroId is 1-based, so
        // charData and the model index use HeroId-1.
        get {
            var value = new HeroMan();
            value.Id = HeroId;
            value.IsLock = PlayerStoreData.Instance.charData[HeroId-1].isLocked;
            value.Des = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharDesc"+HeroId);

            value.Name = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName"+HeroId);
            List<SkillDataInfo> list = new List<SkillDataInfo>();
            foreach (SkillData skillData in StaticGameData.CharSkillData[HeroId]) {
                // Only skills with SkillType 1 are listed.
                if (skillData.SkillType == 1) {
                    SkillDataInfo skillDataInfo =new SkillDataInfo();
                    skillDataInfo.SkillId = skillData.SkillID;
                     skillDataInfo.SkillDes = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("SkillDesc"+skillData.SkillID);

                        skillDataInfo.SkillPic = Resources.Load("Skill/bg_"+skillData.SkillID+"_128") as Texture ;

                    list.Add(skillDataInfo);
                }
            }
            value.SkillItems = list;

            value.HeroModel=CreateModelForShow(HeroId-1);

            return value;
        }
    }

    public int HeroId
    {
        get { return _heroId; }
        set { _heroId = value; }
    }
	
    #endregion
    #region Create Model
    /// <summary>
    /// modelId is a 0-based index. It also sets the store's selectedCharID to modelId+1, so
    /// SelectedChar below refers to this hero. A scene object named HeroName with a UILabel must
    /// exist.
    /// </summary>
    public GameObject CreateModelForShow(int modelId)
    {
        PlayerStoreData.Instance.selectedCharID = modelId+1;

        string charModelName = PlayerStoreData.Instance.charData[modelId].charName;

        int selectedGun = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
        //显示角色名
        UILabel HeroName = GameObject.Find("HeroName").GetComponent<UILabel>();
        HeroName.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName"+(modelId+1));

                WeaponData weaponData = StaticGameData.GetWeaponData(selectedGun);

                // The prefab name is the character name, a dash and the weapon type, loaded from
                // Battle/.
                GameObject player = CreateNewCharacter(charModelName+"-" + weaponData.weaponType,weaponData);

                //换类型相同的枪
               return ChangeSameTypeGun(player, weaponData);

    }

    /// <summary>
    /// 该script是用于武器商店展示模型创建模型用
    /// </summary>
    /// <param name="charModelName"></param>
    /// <param name="weaponData"></param>
    /// <returns></returns>
    public GameObject CreateNewCharacter(string charModelName, WeaponData weaponData)
    {
        GameObject r = (GameObject)Resources.Load(CharModelBasePath + charModelName);

        GameObject player = (GameObject)GameObject.Instantiate(r);
        // Physics and control scripts are disabled so the model only plays its rest animation.
        player.rigidbody.isKinematic = true;
        player.GetComponent<PlayerAnimation>().enabled = false;
        player.GetComponent<PlayerMovementMoter>().enabled = false;
        player.GetComponent<PadInput>().enabled = false;
        player.GetComponent<SpecialSkillsController>().enabled = false;
        player.animation.Play(player.GetComponent<PlayerAnimation>().rest.name);
        player.animation.Play();
        player.transform.FindChild("light").gameObject.SetActive(false);
        //换类型相同的枪
        player = ChangeSameTypeGun(player, weaponData);

        // 把模型的图层换一下  防止镜头移开的时候，看到后面模型的背面
        player.layer = LayerMask.NameToLayer("myPlayer");
        return player;
    }

    /// <summary>
    /// Replaces every gun transform listed in the Weapon component with an instance of
    /// Weapons/weapon_ plus modelName. Each new gun copies the old one's parent and local transform
    /// and is stored at the same index, which count tracks. Old guns are passed to Destroy, which
    /// Unity carries out at the end of the frame.
    /// </summary>
    public GameObject ChangeSameTypeGun(GameObject player, WeaponData weaponData)
    {
        //先把原来模型上的换上新的
        int count = 0;
        foreach (Transform tran in player.GetComponent<Weapon>().gunTransforms)
        {
            GameObject newGun = (GameObject)UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load(GunModelBasePath + weaponData.modelName));


            newGun.transform.parent = tran.parent;
            newGun.transform.localRotation = tran.localRotation;
            newGun.transform.localPosition = tran.localPosition;
            newGun.transform.localScale = tran.localScale;

            var weapon = player.GetComponent<Weapon>();

            weapon.gunTransforms[count] = newGun.transform;
            count++;

            Destroy(tran.gameObject);
        }
        player.GetComponent<Weapon>().gunName = weaponData.modelName;
        return player;
    }
    #endregion
}
