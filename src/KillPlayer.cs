using UnityEngine;

public class KillPlayer : MonoBehaviour
{
    public PlayerHealthManager player;
    // Use this for initialization
    void Start () {
        player = FindObjectOfType<PlayerHealthManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Damage equal to maxHealth, so touching this kills a player at full health.
            player.DamageTaken(player.maxHealth);
        }
    }
}
