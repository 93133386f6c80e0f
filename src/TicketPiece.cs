/*
 * Removes itself at start when this level's ticket flag is stored. Otherwise, player contact shows
 * the ticket UI, marks it collected and destroys the piece.
 */
using UnityEngine;

public class TicketPiece : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (PlayerPrefsBool.GetBool(LevelManager.level+"Ticket"))
        {
            Debug.Log(LevelManager.level);
            Destroy(gameObject);
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<LevelManager>().ShowPlaneTicketUI();
            FindObjectOfType<LevelManager>().planeTicketCollected = true;
            Destroy(gameObject);
        }
    }
}
