using System;
using UnityEngine;
using Garletra.Firebase.Analytics;

/// <summary>
/// Free gift of eggs that can be claimed once per cooldown. The next claim time is kept in
/// SaveController.FreeGiftDateTime, in UTC.
/// </summary>
public class FreeGiftController : MonoBehaviour
{
    [SerializeField] private int m_Coins = 20;
    [SerializeField] private float m_CooldownMinutes = 360;

    /// <summary>
    /// The saved time is read before now: without a saved time the getter returns the current
    /// time, which must count as ready.
    /// </summary>
    public static bool IsFreeGiftReady
    {
        get
        {
            DateTime next = SaveController.FreeGiftDateTime;
            return DateTime.UtcNow >= next;
        }
    }

    /// <summary>
    /// Whole seconds until the gift is ready, rounded up; 0 when ready.
    /// </summary>
    public static int FreeGiftCooldown
    {
        get
        {
            DateTime next = SaveController.FreeGiftDateTime;
            double seconds = (next - DateTime.UtcNow).TotalSeconds;
            return seconds > 0 ? (int)Math.Ceiling(seconds) : 0;
        }
    }

    /// <summary>
    /// The button that calls this sits on the gift bar's ready part, shown only when ready.
    /// </summary>
    public void Claim()
    {
        GameController.Coins += m_Coins;
        SaveController.FreeGiftCount++;
        SaveController.FreeGiftDateTime = DateTime.UtcNow.AddMinutes(m_CooldownMinutes);

        FirebaseAnalyticsHelper.EventEarnVirtualCurrency("eggs", m_Coins);
    }
}
