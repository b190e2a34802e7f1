public enum KillType
{
    Null,
    JustKill,  //直接杀死
    Item,      //通过投掷物炸死
    SceneObj,  //通过场景道具炸死
    Skill, //通过技能炸死
}
