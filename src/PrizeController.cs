using System;
using System.Linq;

/// <summary>
/// Draws the prize among every character and enemy name except "Random", characters first. The
/// order of this pool is the order of CardAnimationEvent.charactersAnimations.
/// </summary>
public static class PrizeController
{
    public const int BoosterCost = 100;

    private static readonly string[] characters = Enum.GetNames(typeof(CharacterEnemyShop.Characters)).Where(n => n != "Random").ToArray();
    private static readonly string[] enemies = Enum.GetNames(typeof(CharacterEnemyShop.Enemy)).Where(n => n != "Random").ToArray();
    private static readonly string[] pool = characters.Concat(enemies).ToArray();

    public static string SortCharacter()
    {
        return pool[UnityEngine.Random.Range(0, pool.Length)];
    }

    public static bool IsCharacter(string name)
    {
        return Array.IndexOf(characters, name) >= 0;
    }

    /// <summary>
    /// The name's place in the pool, or -1 if it is not in it.
    /// </summary>
    public static int CharacterIndex(string name)
    {
        return Array.IndexOf(pool, name);
    }
}
