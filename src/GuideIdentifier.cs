/// <summary>
/// Tutorial guide steps numbered from 0 in declared order; MaxIndex comes after the last step, so
/// it equals the number of guides, ten.
/// </summary>
public enum GuideIdentifier
{
    BattlePlayOperation = 0,//战斗界面操作
    EnterShopOperation,     //进入商店界面操作
    BuySkillOperation,      //到技能界面进行购买操作
    DamageItem,             //到道具界面通知如何使用道具
    CollectItem,
    UseBattleShop,          //战斗中使用武器商店
    UpgradeWeapon,          //第一次升级武器的提示
    LearnInnate,            //第一次学习天赋时的提示
    UseResurrection,        //第一次甜饼复活
    UseHealthBag,           //第一次金银岛使用血包
    MaxIndex
}
