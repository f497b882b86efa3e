using UnityEngine;

/// <summary>
/// Egg on the ground (tag "Coin"); Player collects it on touch.
/// </summary>
public class Coin : MonoBehaviour
{
    private bool isCollected;

    /// <summary>
    /// Counts once even if several player colliders touch the egg before it is destroyed.
    /// </summary>
    public void Collect()
    {
        if (isCollected)
        {
            return;
        }
        isCollected = true;
        GameController.Coins++;
        GameController.CoinsThisRun++;
        SaveController.EggsCollected++;
        SoundController.PlaySound(SoundFX.EggCollect);
        Destroy(gameObject);
    }
}
