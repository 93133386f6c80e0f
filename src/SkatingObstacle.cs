/*
 * Deals 300 damage to a colliding player. When a top marker is set, it does so only if the
 * player's GroundChecker child is below that marker's height, so contact from above deals none.
 */
using UnityEngine;

public class SkatingObstacle : MonoBehaviour
{
    public Transform top;
    void Start ()
    {
        
    }

    void Update ()
    {

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (top == null)
                other.gameObject.GetComponent<PlayerHealthManager>().DamageTaken(300);
            else
            {
                // Requires the player to have a child named GroundChecker.
                Transform playerGroundChecker = other.transform.Find("GroundChecker");
                Vector3 playerPosition = playerGroundChecker.transform.position;
                if(playerPosition.y < top.position.y)
                {
                    other.gameObject.GetComponent<PlayerHealthManager>().DamageTaken(300);
                }
            }
        }
    }
}
