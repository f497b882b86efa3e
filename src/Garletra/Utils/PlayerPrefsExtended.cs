using UnityEngine;

namespace Garletra.Utils
{
    /// <summary>
    /// Bools stored in PlayerPrefs as ints, 1 for true and 0 for false.
    /// </summary>
    public static class PlayerPrefsExtended
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
