using UnityEngine;

/// <summary>
/// Parent class of bars of game over in case of the player death
/// </summary>
public class GameOverBar : MonoBehaviour
{
    /// <summary>
    /// Derived bars refresh their visible state each time they are enabled.
    /// </summary>
    void OnEnable()
    {
        VerifyState();
    }
    protected virtual void VerifyState()
    {

    }

    /// <summary>
    /// Lets an animation event stop the animator so it no longer overrides the bar's final layout.
    /// </summary>
    public void DisableAnimator()
    {
        GetComponent<Animator>().enabled = false;
    }
}
