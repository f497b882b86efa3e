/*
 * Plays the click sound effect whenever a UI event calls PlayClickSound.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {

    public void PlayClickSound() {
        SoundController.PlaySound(SoundFX.Click);
    }

}
