/*
 * Enemy entry of the shop list. Like the character entry, it uses its Enemy value as the save key
 * and for names, with hit and walk as its animations. A locked enemy also listens to
 * SaveController.OnCharacterUnlocked, so an unlock made elsewhere flips IsUnlocked and refreshes
 * its display. The handler is removed on a match and in OnDestroy.
 */
using Garletra.UI;
using UnityEngine;
using UnityEngine.UI;

public class EnemyItemShop : ItemShop {
    public CharacterEnemyShop.Enemy type;

    private void Awake() {
        animationSelectedName = "hit";
        animationIdleName = "walk";

        if (isUnlocked)
            SaveController.UnlockCharacter(type.ToString());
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

    private void OnDestroy() {
        SaveController.OnCharacterUnlocked -= NewCharacterUnlocked;
    }

    protected override void Start() {
        base.Start();
        if (type == SaveController.EnemySelected) GetComponentInParent<CenterOnChild>().ForceCenter((RectTransform)transform);
        if (!IsUnlocked) {
            // Only enemies that are still locked after the base Start subscribe. Enemies share the
            // character save keys through UnlockCharacter.
            SaveController.OnCharacterUnlocked += NewCharacterUnlocked;
        }
    }

    private void NewCharacterUnlocked(string characterName) {
        if (type.ToString() == characterName) {
            // Goes through the property so the buttons, tint and caption refresh at once.
            IsUnlocked = true;
            SaveController.OnCharacterUnlocked -= NewCharacterUnlocked;
        }
    }

    public override void ShowInfo() {
        // Only Creepy Buster has an info popup, and its action opens the store page.
        if (type == CharacterEnemyShop.Enemy.CreepyBuster)
            Popup.ShowCreepyBusterNo(infoText, OpenCreepyBusterPage);
    }

    private void OpenCreepyBusterPage() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.creepybuster");
    }

    protected override void PurchaseSuccessful() {
        SaveController.UnlockCharacter(type.ToString());
        base.PurchaseSuccessful();
    }

    protected override void ItemRestored() {
        SaveController.UnlockCharacter(type.ToString());
        base.ItemRestored();
    }

    public override void OnSelected() {
        base.OnSelected();
        CharacterEnemyShop.enemyCentered = this;
    }
}
