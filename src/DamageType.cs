/// <summary>
/// How a hit or kill was dealt; TaskModule counts Skill, SceneObj and Item kills for matching kill
/// missions.
/// </summary>
public enum DamageType
{
    Skill=0,
    SceneObj=1,
    Item=2,
    Weapon=3,
    Other=4
}
