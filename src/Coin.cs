using UnityEngine;

/// <summary>
/// Egg on the ground (tag "Coin"); Player collects it on touch.
/// </summary>
public class Coin : MonoBehaviour
{
    public void Collect()
    {
        GameController.Coins++;
        GameController.CoinsThisRun++;
        SaveController.EggsCollected++;
        SoundController.PlaySound(SoundFX.EggCollect);
        Destroy(gameObject);
    }
}
