/*
 * Makes a follower that heads at speed vel toward the player's position plus playerHolderOffset
 * and stops once within distanceFromPlayer. Start finds the player by tag and caches components,
 * so subclasses that override Start must call base.Start first. Each frame, Update also keeps z
 * equal to y.
 */
using UnityEngine;

public class Pet : MonoBehaviour {

    public float distanceFromPlayer = 1;
    public Vector2 playerHolderOffset;
        
    protected Rigidbody2D myRigidbody;
    protected Transform myTransform;
    
    private Transform player;
    public float vel;

    protected virtual void Start()
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        // Throws NullReferenceException if no object tagged "Player" exists when this starts.
        player = GameObject.FindWithTag("Player").transform;
    }

    protected virtual void Update()
    {
        var distance = Vector2.Distance(player.position + (Vector3) playerHolderOffset, myTransform.position);
        // For example, with distanceFromPlayer 1, a distance of 1.5 moves the pet and 0.8 stops
        // it.
        if (distance > distanceFromPlayer)
        {
            // The angle points from the pet to the offset target, so the velocity below has
            // magnitude vel.
            var targetAngle = Mathf.Atan2(player.position.y + playerHolderOffset.y - myTransform.position.y, player.position.x + playerHolderOffset.x - myTransform.position.x);
            myRigidbody.velocity = new Vector2(Mathf.Cos(targetAngle), Mathf.Sin(targetAngle)) * vel;
        }
        else
        {
            myRigidbody.velocity = Vector2.zero;
        }

        Vector3 position = myTransform.position;
        position = new Vector3(position.x, position.y, myTransform.position.y);
        myTransform.position = position;
    }
}
