using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balance data from Resources/balance, loaded on first use.
/// </summary>
public static class LevelDesign
{
    private static GameBalance balance;

    private static GameBalance Balance
    {
        get
        {
            if (balance == null)
            {
                balance = GameBalance.LoadFromText(Resources.Load<TextAsset>("balance").text);
            }
            return balance;
        }
    }

    public static float PlayerVel { get { return Balance.playerStats.vel; } }

    public static List<Wave> Waves { get { return Balance.enemyWaves; } }

    /// <summary>
    /// Index of the wave whose [timeMin, timeMax) holds GameController.GameTime, or -1 if none.
    /// </summary>
    public static int CurrentWaveTier
    {
        get
        {
            float time = GameController.GameTime;
            for (int i = 0; i < Waves.Count; i++)
            {
                if (time >= Waves[i].timeMin && time < Waves[i].timeMax)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
