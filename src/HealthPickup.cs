/*
 * Heals a player below full health by healthValue on touch, then removes itself; a player at full
 * health leaves it in place.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public int healthValue;

    void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.tag == "Player" && !other.GetComponent<PlayerHealthManager>().fullHealth)
        {
            other.GetComponent<PlayerHealthManager>().AddHealth(healthValue);
            Destroy(gameObject);
        }
    }
}
