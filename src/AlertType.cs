/// <summary>
/// Alert codes 0 to 3 that mark a skill or innate as newly added or upgraded.
/// </summary>
public enum AlertType
{
    NewSkill = 0,               //  New skill has been added
    NewInnate = 1,              //  New innate has been added
    UpgradeSkill = 2,           //  An old skill upgraded
    UpgradeInnate = 3,          //  An old innate upgraded
}
