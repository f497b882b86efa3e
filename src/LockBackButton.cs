/*
 * Each frame, once both a character and an enemy have been centred, it disables every Button on
 * this GameObject while either centred item is locked. It enables them when both are unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockBackButton : MonoBehaviour {
    private void Update() {
        NewCenteredObject();
    }

    private void NewCenteredObject() {
        if (CharacterEnemyShop.characterCentered == null || CharacterEnemyShop.enemyCentered == null) return;

        Button[] buttons;
        if (!CharacterEnemyShop.characterCentered.isUnlocked || !CharacterEnemyShop.enemyCentered.isUnlocked) {
            buttons = GetComponents<Button>();
            foreach (Button btn in buttons) {
                btn.interactable = false;
            }
        }
        else {
            buttons = GetComponents<Button>();
            foreach (Button btn in buttons) {
                btn.interactable = true;
            }
        }
    }
}
