/*
 * Base for one entry in a scrolling shop list of characters or enemies. It keeps the item's
 * unlocked state in step with SaveController and sets the buy and info buttons, tint and caption
 * from that state. It also plays a selection animation when the parent CenterOnChild centres it.
 * Subclasses supply ItemType, Name, RealName and the animation names. Start hooks a locked,
 * purchasable item to its IAPNonconsumable, whose status changes run PurchaseStateChanged. On
 * success, PurchaseSuccessful unlocks the item, refreshes it, announces the unlock and raises the
 * static OnPurchased.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Garletra.Firebase.Analytics;
using Garletra.UI;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class ItemShop : MonoBehaviour {
    /// <summary>
    /// Raised after any item's purchase succeeds; because it is static, listeners see purchases
    /// from every item.
    /// </summary>
    public static System.Action OnPurchased;

    public Sprite bg_normal;
    public Sprite bg_selected;
    public Sprite bg_locked;

    /// <summary>
    /// Setting this in the inspector forces an unlock: Start writes it into the save, and otherwise
    /// loads the value from the save.
    /// </summary>
    public bool isUnlocked;
    public bool isHidden;
    public SkeletonGraphic[] skeletonGraphics;
    public Text characterName;
    public string infoText;

    public bool isPurchasable = true;

    public Image bg;

    [Header("Buttons")]
    [SerializeField] private GameObject m_BuyButton;
    [SerializeField] private GameObject m_InfoButton;

    protected string animationSelectedName;
    protected string animationIdleName;

    /// <summary>
    /// Fetched only for items that start locked and purchasable, and the component must then exist
    /// on the same GameObject.
    /// </summary>
    private IAPNonconsumable iapHandler;

    private CenterOnChild centerOnChild;

    /// <summary>
    /// Setting through the property refreshes the buttons, tint and caption, while writing the
    /// field directly does not.
    /// </summary>
    public bool IsUnlocked {
        get {
            return this.isUnlocked;
        }
        set {
            this.isUnlocked = value;
            VerifyUnlockment();
        }
    }

    private void OnDisable() {
        if (centerOnChild != null) {
            centerOnChild.OnNewCentered -= NewCharacterCentered;
        }
    }

    /// <summary>
    /// Subscribes to the parent CenterOnChild on every enable, and OnDisable removes the handler,
    /// so a disabled item ignores centring. A CenterOnChild must exist among the parents.
    /// </summary>
    private void OnEnable() {
        VerifyUnlockment();

        centerOnChild = GetComponentInParent<CenterOnChild>();
        centerOnChild.OnNewCentered += NewCharacterCentered;
    }

    /// <summary>
    /// Every item clears its highlight on each centring, then the one whose GameObject name matches
    /// re-selects, so item names in one list must be distinct.
    /// </summary>
    private void NewCharacterCentered(RectTransform centeredObject) {
        OnUnselected();
        if (centeredObject.name == name) {
            OnSelected();
        }
    }

    protected virtual void Start() {
        // The inspector flag wins: a true field is copied into the save, and a false one is
        // replaced by the saved state.
        if (!isUnlocked) {
            isUnlocked = SaveController.IsCharacterUnlocked(this.ItemType);
        } else {
            if (!SaveController.IsCharacterUnlocked(this.ItemType)) {
                SaveController.UnlockCharacter(this.ItemType);
            }
        }

        VerifyUnlockment();

        // Unlocked or non-purchasable items never attach purchase handlers.
        if (!isUnlocked && isPurchasable) {
            iapHandler = GetComponent<IAPNonconsumable>();
            iapHandler.OnPurchaseStatusChanged += PurchaseStateChanged;
            iapHandler.OnRestored += ItemRestored;
        }
    }

    protected void VerifyUnlockment() {
        // Items without infoText hide the info button, then either hide the buy button when
        // unlocked or label it with a fixed price. Items with infoText are handled only for the
        // Leprechaun GameObject and the Creepy Buster name; other items keep their buttons as they
        // were.
        if (string.IsNullOrEmpty(infoText)) {
            m_InfoButton.SetActive(false);

            if (isUnlocked) m_BuyButton.gameObject.SetActive(false);
            else {
                m_BuyButton.GetComponentInChildren<Text>().text = "$0.99";
            }
        } else {
            if (gameObject.name == "Leprechaun") {
                if (isUnlocked) {
                    m_BuyButton.gameObject.SetActive(false);
                    m_InfoButton.gameObject.SetActive(false);
                }
                else {
                    m_BuyButton.GetComponentInChildren<Text>().text = "$1.99";
                }
            }
            else if (Name == "Creepy Buster") {
                m_InfoButton.gameObject.SetActive(true);
                if (isUnlocked) m_BuyButton.gameObject.SetActive(false);
            }
        }

        if (skeletonGraphics.Length > 0) {
            foreach (SkeletonGraphic sg in skeletonGraphics) {
                // Locked skeletons are drawn black, and unlocked ones in white.
                sg.color = !isUnlocked ? Color.black : Color.white;
            }
        }

        characterName.text = (isHidden && !isUnlocked) ? "???" : Name;
    }

    public void OnUnselected() {
        bg.sprite = bg_normal;
    }

    public virtual void OnSelected() {
        // The background reads the save rather than the field, so a subclass that writes the save
        // before calling base gets the selected sprite.
        bg.sprite = SaveController.IsCharacterUnlocked(ItemType) ? bg_selected : bg_locked;
        PlayAnimation();
    }

    private void PlayAnimation() {
        if (!isUnlocked) return;

        if (skeletonGraphics.Length > 0) {
            // Stops earlier freeze coroutines so that a previous selection cannot halt the new
            // animation mid-play.
            StopAllCoroutines();
            foreach (SkeletonGraphic sg in skeletonGraphics) {
                sg.AnimationState.ClearTracks();
                // Queues idle after the selected clip and restarts time; the coroutine sets
                // timeScale to 0 once the selected entry ends.
                TrackEntry track = sg.AnimationState.SetAnimation(0, animationSelectedName, false);
                sg.AnimationState.AddAnimation(0, animationIdleName, false, 0);
                sg.timeScale = 1;
                StartCoroutine(WaitAnimationToFinish(sg, track));
            }
        }
    }

    IEnumerator WaitAnimationToFinish(SkeletonGraphic skeletonGraphic, TrackEntry trackEntry) {
        yield return new WaitForSpineTrackEntryEnd(trackEntry);
        skeletonGraphic.timeScale = 0;
    }

    protected virtual string Name {
        get {
            return string.Empty;
        }
    }

    protected virtual string RealName {
        get {
            return string.Empty;
        }
    }

    public static string GetName(string name) {
        // A name found in Characters is parsed as a character and anything else as an Enemy;
        // Enum.Parse throws if the name is in neither.
        if (EnumContains(Enum.GetNames(typeof(CharacterEnemyShop.Characters)), name)) {
            return GetName((CharacterEnemyShop.Characters)Enum.Parse(typeof(CharacterEnemyShop.Characters), name));
        } else {
            return GetName((CharacterEnemyShop.Enemy)Enum.Parse(typeof(CharacterEnemyShop.Enemy), name));
        }
        
    }

    private static bool EnumContains(string[] enumNames, string obj) {
        foreach (string name in enumNames) {
            if (name == obj) return true;
        }

        return false;
    }

    public static string GetName(CharacterEnemyShop.Characters type) {
        return GetName(type, false, false);
    }

    public static string GetName(CharacterEnemyShop.Characters type, bool isHidden, bool isUnlocked) {
        string name = string.Empty;

        // Returns ??? when the item is hidden and still locked, and returns the empty string for
        // an unlisted value.
        if (isHidden && !isUnlocked) name = "???"; else {
            switch (type) {
                case CharacterEnemyShop.Characters.Random:
                    name = "Random";
                    break;
                case CharacterEnemyShop.Characters.Farmer:
                    name = "Farmer";
                    break;
                case CharacterEnemyShop.Characters.Knight:
                    name = "Knight";
                    break;
                case CharacterEnemyShop.Characters.Skimo:
                    name = "Skimo";
                    break;
                case CharacterEnemyShop.Characters.Viking:
                    name = "Viking";
                    break;
                case CharacterEnemyShop.Characters.Plumber:
                    name = "Plumber";
                    break;
                case CharacterEnemyShop.Characters.Princess:
                    name = "Princess";
                    break;
                case CharacterEnemyShop.Characters.Demon:
                    name = "Demon";
                    break;
                case CharacterEnemyShop.Characters.Yeti:
                    name = "Yeti";
                    break;
                case CharacterEnemyShop.Characters.FireElemental:
                    name = "Fire Elemental";
                    break;
                case CharacterEnemyShop.Characters.Leprechaun:
                    name = "Leprechaun";
                    break;
                default:
                    break;
            }
        }

        return name;
    }

    public static string GetName(CharacterEnemyShop.Enemy type) {
        return GetName(type, false, false);
    }

    /// <summary>
    /// This Enemy version ignores isHidden and isUnlocked and returns the display name, or an empty
    /// string for an unlisted value.
    /// </summary>
    public static string GetName(CharacterEnemyShop.Enemy type, bool isHidden, bool isUnlocked) {
        string name = string.Empty;

        switch (type) {
            case CharacterEnemyShop.Enemy.Random:
                name = "Random";
                break;
            case CharacterEnemyShop.Enemy.Chicken:
                name = "Chicken";
                break;
            case CharacterEnemyShop.Enemy.CreepyBuster:
                name = "Creepy Buster";
                break;
            case CharacterEnemyShop.Enemy.Dragon:
                name = "Dragon";
                break;
            case CharacterEnemyShop.Enemy.Gargoyle:
                name = "Gargoyle";
                break;
            case CharacterEnemyShop.Enemy.Bat:
                name = "Bat";
                break;
            default:
                break;
        }

        return name;
    }

    protected virtual string ItemType {
        get {
            return string.Empty;
        }
    }

    public virtual void ShowInfo() { }

    protected void PurchaseStateChanged(IAPState state, string msg) {
        // Processing shows a blank popup, Failed and Cancelled report the message and log an
        // analytics event, and Success unlocks; other states do nothing.
        if (state == IAPState.Processing) Popup.ShowBlank("Processing");
        else if (state == IAPState.Failed || state == IAPState.Cancelled) {
            // Show popup
            Popup.ShowOK("Purchase Failed: " + msg);
            FirebaseAnalyticsHelper.EventCustom("buy_character_failed", "error_message", msg);
        }
        else if (state == IAPState.Success) {
            this.PurchaseSuccessful();
        }
    }

    protected virtual void PurchaseSuccessful() {
        this.isUnlocked = true;
        VerifyUnlockment();
        OnSelected();

        // Collects the skeleton data of every child graphic so the unlock popup shows the same
        // skeletons.
        SkeletonGraphic[] graphics = GetComponentsInChildren<SkeletonGraphic>();
        SkeletonDataAsset[] assetsSkeletons = new SkeletonDataAsset[graphics.Length];
        for (int i = 0; i < graphics.Length; i++) {
            assetsSkeletons[i] = graphics[i].skeletonDataAsset;
        }

        // VerifyUnlockment just refreshed characterName.text, so the popup gets the real name
        // rather than ???.
        Popup.ShowCharacterUnlocked(assetsSkeletons, characterName.text, animationSelectedName, animationIdleName);
        FirebaseAnalyticsHelper.EventCustom("buy_character_success", "character", RealName);

        if (OnPurchased != null) OnPurchased();
    }

    /// <summary>
    /// Restoring only sets the field; subclasses save the unlock first, and nothing here refreshes
    /// the visuals.
    /// </summary>
    protected virtual void ItemRestored() {
        this.isUnlocked = true;
    }
}
