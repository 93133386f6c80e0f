using UnityEngine;

public class DestroyPlayer : MonoBehaviour {

    public EndlessManager manager;

    //NOTE: If the player collides with this, player will just die ANYWHERE - basically if the player hits the floor, player will DIE. Use this with moving platform to determine when player falls off.
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Any object tagged Player that enters this trigger dies, wherever it happens.
        if (other.tag == "Player")
        {
            manager.PlayerDeath();
        }
    }
}
