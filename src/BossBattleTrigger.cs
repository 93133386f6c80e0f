/*
 * Places a character sprite at the player's height at start. When the player enters this trigger,
 * it blocks joystick input, halts the player, sends Proceed to the object named LevelInGameScene
 * and disables its own box collider, then hides the sprite half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBattleTrigger : MonoBehaviour {

    public GameObject characterSprite;
    public GameObject joystickBlocker;
    private PlayerController player;
	void Start () {
        player = FindObjectOfType<PlayerController>();
        characterSprite.transform.position = new Vector2(characterSprite.transform.position.x, player.transform.position.y);
        characterSprite.SetActive(true);
    }
	
	void Update () {
		
	}

    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag == "Player")
        {
            StartCoroutine("Process");
            Debug.Log("TOUCHED ME");
        }
    }
    IEnumerator Process()
    {
        joystickBlocker.SetActive(true);
        player.StopMovement();
        GameObject.Find("LevelInGameScene").SendMessage("Proceed");
        GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        characterSprite.SetActive(false);
    }
}
