/*
 * Gives a touching player one projectile, copies the new count into the shared display counter,
 * then removes the pickup.
 */
using UnityEngine;

public class ProjectilePickup : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.tag == "Player")
        {
            other.GetComponent<PlayerController>().projectileQuantity ++;
            PlayerProjectilesManager.projectiles = other.GetComponent<PlayerController>().projectileQuantity;
            Destroy(gameObject);
        }
    }
} 
