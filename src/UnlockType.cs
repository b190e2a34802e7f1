public enum UnlockType
{
    Endless,    //无尽模式
    AssignScene,//闯关
}
