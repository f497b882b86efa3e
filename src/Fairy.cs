/*
 * A pet that, whenever an enemy hits the player, sends that enemy fleeing away from itself and
 * then destroys itself.
 */
using UnityEngine;

public class Fairy : Pet
{
    private void OnDestroy()
    {
        Player.OnHit -= Protect;
    }
    
    protected override void Start()
    {
        base.Start();
        
        Player.OnHit += Protect;
    }

    private void Protect(Enemy enemy)
    {
        enemy.Flee(myTransform.position);
        Destroy(gameObject);
    }
}
