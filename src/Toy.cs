/*
 * Registers with the scene's Level8Mission at start. When the player touches it, it raises
 * Collected if anything subscribed, then destroys itself.
 */
using UnityEngine;

public class Toy : MonoBehaviour {

    public event System.Action Collected;

	void Start () {
        FindObjectOfType<Level8Mission>().ItemSubscribe(this);
	}
	
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if(Collected != null)
                Collected();
            Destroy(gameObject);
        }
    }
}
