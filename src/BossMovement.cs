/*
 * Slides the boss along x toward the player each frame while keeping its own height, and flips its
 * scale to face the player. It stops while freezeMovement is set or while BossHealthManager
 * reports isHurt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class BossMovement : MonoBehaviour {
    public float moveSpeed;
    public float playerRange;
    public LayerMask playerLayer;

    public bool freezeMovement;

    bool playerInRange;

    BossHealthManager health;
    PlayerController player;
    SurvivalManager survivialManager;

	void Start () {
        health = GetComponent<BossHealthManager>();
        player = FindObjectOfType<PlayerController>();
	}

	void Update () {
		if(!freezeMovement && CanMove()) {
            // MoveTowards caps each step at moveSpeed × deltaTime, so the boss ends exactly at the
            // player's x and never overshoots.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y), moveSpeed * Time.deltaTime);
            // Handles sprite flipping towards the player
            
            if (player.transform.position.x < transform.position.x)
                transform.localScale = new Vector3(-1f, 1f, 1f);  // boss right facing sprite is left facing, boss left facing sprite is right facing
            else
                transform.localScale = new Vector3(1f, 1f, 1f);
        }
	}
    public bool CanMove () {
        if (health.isHurt) return false;
        return true;
    }
}
