public enum TaskType : byte
{
    Null,
    Complete, //通关
    GetItem,  //获取道具
    Destroy,  //摧毁道具
    Kill,     //击杀敌人
}
