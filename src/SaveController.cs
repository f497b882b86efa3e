/*
 * Wraps PlayerPrefs as typed static properties. Each getter returns a default when its key is
 * absent, each setter writes at once, and Save flushes to disk on demand, on pause and on quit.
 * Unlock and played flags are presence keys: the name plus "_UNLOCKED", or "characterPlayed_" plus
 * the name. The counts iterate the enum names of Characters or Enemy. UnlockCharacter and the
 * HighScore setter raise static events.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Garletra.Utils;

public class SaveController : MonoBehaviour {
    public static System.Action <string> OnCharacterUnlocked;
    public static System.Action OnNewHighScore;

    /// <summary>
    /// These strings are the stored key names; changing one makes existing saved values
    /// unreachable.
    /// </summary>
    static string CHARACTER_SELECTED = "characterSelected";
    static string ENEMY_SELECTED = "enemySelected";
    static string COINS = "coins";
    static string UNLOCKED = "_UNLOCKED";
    static string FREE_GIFT_COUNT = "freeGiftCount";
    static string FREE_GIFT_DATETIME = "freeGiftDateTime";
    static string HIGH_SCORE = "highScore";
    static string SOUND = "sound";
    static string VIBRATE = "vibrate";
    static string TUTORIAL = "tutorial";
    static string JOYSTICK = "joystick";
    static string EGG_DROP_PERCENTAGE = "eggdrop_percentage";
    static string EGGS = "egg";
    static string ENEMY_SMALL_ESCAPED = "enemiesSmallEscaped";
    static string ENEMY_BIG_ESCAPED = "enemiesBigEscaped";
    static string GAMES_PLAYED = "gamesPlayed";
    static string CHARACTER_PLAYED = "characterPlayed_";

    /// <summary>
    /// Stored as the enum's integer value, so the saved selection depends on the enum's numbering;
    /// with no key it is Farmer.
    /// </summary>
    public static CharacterEnemyShop.Characters CharacterSelected
    {
        get
        {
            if (PlayerPrefs.HasKey(CHARACTER_SELECTED))
            {
                return (CharacterEnemyShop.Characters) PlayerPrefs.GetInt(CHARACTER_SELECTED);
            }
            return CharacterEnemyShop.Characters.Farmer;
        }
        set
        {
            PlayerPrefs.SetInt(CHARACTER_SELECTED, (int) value);
        }
    }
    public static CharacterEnemyShop.Enemy EnemySelected
    {
        get
        {
            if (PlayerPrefs.HasKey(ENEMY_SELECTED))
            {
                return (CharacterEnemyShop.Enemy)PlayerPrefs.GetInt(ENEMY_SELECTED);
            }
            return CharacterEnemyShop.Enemy.Chicken;
        }
        set
        {
            PlayerPrefs.SetInt(ENEMY_SELECTED, (int)value);
        }
    }
    public static int Coins
    {
        get
        {
            if (PlayerPrefs.HasKey(COINS))
            {
                return PlayerPrefs.GetInt(COINS);
            }
            return 0;
        }
        set
        {
            PlayerPrefs.SetInt(COINS, value);
        }
    }
    /// <summary>
    /// Only the key's presence matters, not its value; callers pass enum names from ToString.
    /// </summary>
    public static bool IsCharacterUnlocked(string character)
    {
        return PlayerPrefs.HasKey(character + UNLOCKED);
    }
    public static void UnlockCharacter(string character)
    {
        PlayerPrefs.SetInt(character + UNLOCKED, 1);
        
        if (OnCharacterUnlocked != null)
        {
            OnCharacterUnlocked(character);
        }
    }

    /// <summary>
    /// Counts the names that have an unlock key; an empty array gives 0.
    /// </summary>
    public static int CharactersUnlockedCount(string[] characters)
    {
        int unlocked = 0;
        foreach (string chr in characters)
        {
            if (IsCharacterUnlocked(chr))
            {
                unlocked++;
            }
        }
        return unlocked;
    }

    public static int FreeGiftCount
    {
        get
        {
            return PlayerPrefs.HasKey(FREE_GIFT_COUNT) ? PlayerPrefs.GetInt(FREE_GIFT_COUNT) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(FREE_GIFT_COUNT, value);
        }
    }
    public static DateTime FreeGiftDateTime
    {
        get
        {
            // With no stored value it returns the current UTC time; RoundtripKind keeps the UTC
            // kind written by the setter.
            return PlayerPrefs.HasKey(FREE_GIFT_DATETIME) ? DateTime.Parse(PlayerPrefs.GetString(FREE_GIFT_DATETIME), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : DateTime.UtcNow;
        }
        set
        {
            // Round-trip format, the same on every device locale and keeping the UTC kind.
            PlayerPrefs.SetString(FREE_GIFT_DATETIME, value.ToString("o", CultureInfo.InvariantCulture));
        }
    }
    public static float HighScore
    {
        get
        {
            return PlayerPrefs.HasKey(HIGH_SCORE) ? PlayerPrefs.GetFloat(HIGH_SCORE) : 0;
        }
        set
        {
            // Every write raises OnNewHighScore without comparing values, so a caller must check
            // that the score is higher first, as GameController does.
            PlayerPrefs.SetFloat(HIGH_SCORE, value);
            if (OnNewHighScore != null)
            {
                OnNewHighScore();
            }
        }
    }
    public static bool SoundEnabled
    {
        get
        {
            // Defaults to on when never set; a stored 1 means on and any other value means off.
            return !PlayerPrefs.HasKey(SOUND) || PlayerPrefs.GetInt(SOUND) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(SOUND, value ? 1 : 0);
        }
    }
    public static bool VibrateEnabled
    {
        get
        {
            return !PlayerPrefs.HasKey(VIBRATE) || PlayerPrefs.GetInt(VIBRATE) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(VIBRATE, value ? 1 : 0);
        }
    }
    public static bool RunTutorial
    {
        get
        {
            // Defaults to true, so the tutorial runs until the flag is written false.
            return PlayerPrefsExtended.GetBool(TUTORIAL, true);
        }
        set
        {
            PlayerPrefsExtended.SetBool(TUTORIAL, value);
        }
    }
    public static bool ShowJoystickHint
    {
        get
        {
            return PlayerPrefsExtended.GetBool(JOYSTICK, true);
        }
        set
        {
            PlayerPrefsExtended.SetBool(JOYSTICK, value);
        }
    }
    public static float EggDropPercentage
    {
        get
        {
            // Uses GetFloat's default argument, so an unset value reads as 1.
            return PlayerPrefs.GetFloat(EGG_DROP_PERCENTAGE, 1f);
        }
        set
        {
            PlayerPrefs.SetFloat(EGG_DROP_PERCENTAGE, value);
        }
    }
    
    public static int EggsCollected
    {
        get
        {
            return PlayerPrefs.HasKey(EGGS) ? PlayerPrefs.GetInt(EGGS) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(EGGS, value);
        }
    }
    
    public static int CharactersUnlocked
    {
        get
        {
            // Iterates every enum name, Random included.
            return CharactersUnlockedCount(Enum.GetNames(typeof(CharacterEnemyShop.Characters)));
        }
    }
    public static int EnemiesUnlocked
    {
        get
        {
            return CharactersUnlockedCount(Enum.GetNames(typeof(CharacterEnemyShop.Enemy)));
        }
    }
    public static int EnemiesSmallEscaped
    {
        get
        {
            return PlayerPrefs.HasKey(ENEMY_SMALL_ESCAPED) ? PlayerPrefs.GetInt(ENEMY_SMALL_ESCAPED) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(ENEMY_SMALL_ESCAPED, value);
        }
    }
    public static int EnemiesBigEscaped
    {
        get
        {
            return PlayerPrefs.HasKey(ENEMY_BIG_ESCAPED) ? PlayerPrefs.GetInt(ENEMY_BIG_ESCAPED) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(ENEMY_BIG_ESCAPED, value);
        }
    }
    public static int GamesPlayed
    {
        get
        {
            return PlayerPrefs.HasKey(GAMES_PLAYED) ? PlayerPrefs.GetInt(GAMES_PLAYED) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(GAMES_PLAYED, value);
        }
    }

    /// <summary>
    /// Played flags are presence keys like unlock flags, and are counted the same way over enum
    /// names.
    /// </summary>
    static bool IsCharacterPlayed(string character)
    {
        return PlayerPrefs.HasKey(CHARACTER_PLAYED + character);
    }
    public static void CharacterPlayed(string character)
    {
        PlayerPrefs.SetInt(CHARACTER_PLAYED + character, 1);
    }
    static int CharactersPlayed(string[] characters)
    {
        int played = 0;
        foreach (string chr in characters)
        {
            if (IsCharacterPlayed(chr))
            {
                played++;
            }
        }
        return played;
    }

    public static int CharactersPlayedCount
    {
        get
        {
            return CharactersPlayed(Enum.GetNames(typeof(CharacterEnemyShop.Characters)));
        }
    }
    public static int EnemiesPlayedCount
    {
        get
        {
            return CharactersPlayed(Enum.GetNames(typeof(CharacterEnemyShop.Enemy)));
        }
    }
    public static void Save()
    {
        PlayerPrefs.Save();
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // A true status means the application is going to the background, so stored values are
        // flushed then.
        if (pauseStatus)
        {
            Debug.Log("Save On Application Pause");
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("Save On Application Quit");
        Save();
    }
}
