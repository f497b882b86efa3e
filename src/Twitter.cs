/*
 * A pet whose bonusVel the player adds to its Velocity if one exists when the player starts.
 */
using UnityEngine;

public class Twitter : Pet
{
    public float bonusVel = 1;
}
