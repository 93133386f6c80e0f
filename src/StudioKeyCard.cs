/*
 * Gives the player the studio key card on contact, then removes the pickup.
 */
using UnityEngine;

public class StudioKeyCard : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerController>().studioKeyCard = true;
            Destroy(gameObject);
        }
    }
}
