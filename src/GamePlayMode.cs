/// <summary>
/// Level objective kinds with explicit values 0 to 8, from killing zombies to endless play.
/// </summary>
public enum GamePlayMode : int
{
    KillZombie = 0,
    DestroyObj = 1,
    KillBoss = 2,
    Survival = 3,
    Escape = 4,
    Defend = 5,
    Collect = 6,
    Escort = 7,
    Endless = 8
}
