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
    Other=4,
    HIT=1 // 伤害效果码 1：击退（与 SceneObj 同值）
}
