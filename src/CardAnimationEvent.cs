/*
 * Drives the prize reveal card for the name in Prize.SortedCharacter. Load sets the label and
 * swaps in the matching Spine skeleton, SaveNewCharacter records the unlock, and
 * PlayIntroAnimation plays the reveal with per-character sounds. Characters and enemies follow
 * separate animation paths. The CreepyBuster enemy shows a popup and leaves the play and back
 * buttons hidden, though ForceShowPlayButton can still reveal them. The Knight sound and the
 * CreepyBuster popup hang on one-shot Spine event handlers that remove themselves.
 */
using Garletra.Firebase.Analytics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CardAnimationEvent : MonoBehaviour {

    public Text label;
    public SkeletonGraphic skeletonAnimation;
    public GameObject newLabel;
    public GameObject playButton;
    public GameObject backButton;
    public SkeletonDataAsset[] charactersAnimations;
    public GameObject info;

    public GameObject m_CBPopup;

    public void Load() {
        label.text = ItemShop.GetName(Prize.SortedCharacter);
        LoadSkeletonData();
    }

    void LoadSkeletonData() {
        // The asset is picked by PrizeController.CharacterIndex, so charactersAnimations must
        // follow that index order. GetSkeletonData loads the data before Initialize(true) rebuilds
        // the graphic from it.
        skeletonAnimation.skeletonDataAsset = charactersAnimations[PrizeController.CharacterIndex(Prize.SortedCharacter)];
        skeletonAnimation.skeletonDataAsset.GetSkeletonData(false);
        skeletonAnimation.Initialize(true);
        // Characters loop their idle animation, while anything else plays walk once.
        if (PrizeController.IsCharacter(Prize.SortedCharacter)) {
            skeletonAnimation.AnimationState.SetAnimation(0, "idle", true);
        } else {
            skeletonAnimation.AnimationState.SetAnimation(0, "walk", false);
        }
    }

    public void SaveNewCharacter() {
        Debug.Log(string.Format("Is {0} new? {1}", Prize.SortedCharacter, !SaveController.IsCharacterUnlocked(Prize.SortedCharacter)));
        // Read before UnlockCharacter runs, so the flag reflects the save as it was before this
        // prize.
        bool isNew = !SaveController.IsCharacterUnlocked(Prize.SortedCharacter);
        newLabel.SetActive(isNew);
        SaveController.UnlockCharacter(Prize.SortedCharacter);

        FirebaseAnalyticsHelper.EventCustom("character_unlocked", "character", Prize.SortedCharacter);

        if (isNew) FirebaseAnalyticsHelper.EventCustom("new_character_unlocked");
    }

    public void ShowPlayButton() {
        // CreepyBuster leaves both buttons hidden here; ForceShowPlayButton shows them without
        // this check.
        if (Prize.SortedCharacter != "CreepyBuster") {
            playButton.SetActive(true);
            backButton.SetActive(true);
        }
    }

    public void ForceShowPlayButton() {
        playButton.SetActive(true);
        backButton.SetActive(true);
    }

    public void PlayIntroAnimation() {
        if (PrizeController.IsCharacter(Prize.SortedCharacter)) {
            skeletonAnimation.AnimationState.SetAnimation(0, "intro", false);
            skeletonAnimation.AnimationState.AddAnimation(0, "idle", true, 0);

            // Converts the prize name to its Characters value for the sound choice below;
            // Enum.Parse throws if the name is not in that enum.
            CharacterEnemyShop.Characters characterType = (CharacterEnemyShop.Characters)System.Enum.Parse(typeof(CharacterEnemyShop.Characters), Prize.SortedCharacter);

            if (characterType == CharacterEnemyShop.Characters.Princess) SoundController.PlaySound(SoundFX.PrincessKiss);
            else if (characterType == CharacterEnemyShop.Characters.Yeti) SoundController.PlaySound(SoundFX.YetiCry);
            else if (characterType == CharacterEnemyShop.Characters.Knight) {
                // The Knight taunt waits for the next Spine event on the animation state, and the
                // handler unsubscribes itself so later events stay silent.
                skeletonAnimation.AnimationState.Event += PlaySoundOnEvent;
            }
        } else {
            // Enemies play hit once, then walk loops after it.
            skeletonAnimation.AnimationState.SetAnimation(0, "hit", false);
            skeletonAnimation.AnimationState.AddAnimation(0, "walk", true, 0);

            if (Prize.SortedCharacter == "CreepyBuster") {
                // Shows the store popup on the first Complete event after this point; the handler
                // removes itself, so it fires once per subscription.
                skeletonAnimation.AnimationState.Complete += ShowCreepyBusterPopup;
            }
        }
    }

    private void PlaySoundOnEvent(Spine.TrackEntry trackEntry, Spine.Event e) {
        skeletonAnimation.AnimationState.Event -= PlaySoundOnEvent;
        SoundController.PlaySound(SoundFX.KnightTaunt);
    }

    private void ShowCreepyBusterPopup(Spine.TrackEntry trackEntry) {
        skeletonAnimation.AnimationState.Complete -= ShowCreepyBusterPopup;
        m_CBPopup.SetActive(true);
    }

    public void HideCreepyBusterPopup() {
        m_CBPopup.SetActive(false);
    }

    public void OpenCreepyBusterPage() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.creepybuster");
    }
}
