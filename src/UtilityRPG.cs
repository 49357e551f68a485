/*
 * Converts a score to experience points and holds fixed XP award amounts.
 */
using UnityEngine;

public class UtilityRPG
{
    public const int XPforGold = 500;
    public const int XPforSilver = 200;
    public const int XPforBronze = 100;


    public static int ScoreToXP(int score)
    {
        // Rounds score/100 to the nearest whole number for non-negative scores, e.g. 150000 gives
        // 1500 XP.
        return (int)(0.01f * score + 0.5f);
    }
}
