/*
 * Character entry of the shop list. It sets the intro and idle animation names and maps its
 * Characters value to the save key and names. On purchase or restore it writes the unlock to
 * SaveController before the base handling, and the Leprechaun also sets EggDropPercentage to 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItemShop : ItemShop {
    public CharacterEnemyShop.Characters type;

    private void Awake() {
        animationSelectedName = "intro";
        animationIdleName = "idle";

        // Runs before the base Start, so an inspector-unlocked character is already saved when
        // Start checks the save.
        if (isUnlocked)
            SaveController.UnlockCharacter(type.ToString());
    }

    protected override void Start() {
        base.Start();
        // Centres the saved pick, so leaving the shop unchanged keeps it.
        if (type == SaveController.CharacterSelected) GetComponentInParent<Garletra.UI.CenterOnChild>().ForceCenter((RectTransform)transform);
    }

    protected override string ItemType {
        get {
            return type.ToString();
        }
    }

    protected override string Name {
        get {
            return ItemShop.GetName(type, isHidden, isUnlocked);
        }
    }

    protected override string RealName {
        get {
            return ItemShop.GetName(type);
        }
    }

    public override void ShowInfo() {
        if (type == CharacterEnemyShop.Characters.Leprechaun) {
            Popup.ShowOK(infoText);
        }
    }

    protected override void PurchaseSuccessful() {
        // Saved before base.PurchaseSuccessful, because its OnSelected reads the save to pick the
        // selected background.
        SaveController.UnlockCharacter(type.ToString());
        if (type == CharacterEnemyShop.Characters.Leprechaun) SaveController.EggDropPercentage = 2;
        base.PurchaseSuccessful();
    }

    protected override void ItemRestored() {
        SaveController.UnlockCharacter(type.ToString());
        if (type == CharacterEnemyShop.Characters.Leprechaun) SaveController.EggDropPercentage = 2;
        base.ItemRestored();
    }

    public override void OnSelected() {
        base.OnSelected();
        // Published for LockBackButton, which reads this static to decide whether its buttons are
        // interactable.
        CharacterEnemyShop.characterCentered = this;
    }
}
