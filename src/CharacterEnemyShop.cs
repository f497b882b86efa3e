/*
 * Holds the character and enemy enums that serve as save keys and display-name lookups. It also
 * keeps static references to the currently centred character and enemy items, which LockBackButton
 * reads.
 */
using UnityEngine;

public class CharacterEnemyShop : MonoBehaviour {
    public enum Characters {
        Random,
        Farmer,
        Knight,
        Skimo,
        Viking,
        Plumber,
        Princess,
        Demon,
        Yeti,
        FireElemental,
        Leprechaun
    }
    public enum Enemy {
        Random,
        Chicken,
        CreepyBuster,
        Dragon,
        Gargoyle,
        Bat
    }

    public static System.Action OnNewCenteredObject;
    public static CharacterItemShop characterCentered;
    public static EnemyItemShop enemyCentered;
}
