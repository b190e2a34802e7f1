public enum SpawnStrategy {
    Nearby, //在玩家周围生成
    Global, //在全局随机生成
    CloseAround, //在玩家视野附近随机点生成怪物
}
