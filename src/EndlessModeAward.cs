/*
 * Derives the endless-mode diamond award from the number of waves played, caching that count until
 * OnReset clears it.
 */
using UnityEngine;

public static class EndlessModeAward
{
    private static int awardDiamond;
    private static int berNumber;

    public static int AwardDiamond
    {
        get
        {
            awardDiamond = CsConst.AwardDiamond(BerNumber);
            return awardDiamond;
        }
    }

    public static int BerNumber
    {
        get
        {
            // Zero means the count has not been read yet, so it is fetched from the scene again
            // for as long as it stays zero.
            if (berNumber == 0)
            {
                berNumber = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().endlessSpawner.playedWaveCount;
            }
            return berNumber;
        }
    }

    public static void OnReset()
    {
        berNumber = 0;
        awardDiamond = 0;
    }
}
