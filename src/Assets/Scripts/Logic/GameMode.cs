/*
 * Game modes numbered 0 to 3: single mission, endless challenge, LAN game and inter game.
 */
namespace Assets.Scripts.Logic
{
    public enum GameMode
    {
        SingleMission,
        EndlessChallenge,
        LANGame,
        InterGame,
        Training,
        // 单人关卡模式的旧名
        Story = SingleMission,
        SceneGame = SingleMission,
        CampaignMap = SingleMission,
        ZombieMode = EndlessChallenge
    }
}
