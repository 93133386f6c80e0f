/*
 * When the player enters the trigger, spawns obj once at viewport point (spawnX, spawnY), 2 units
 * in front of the camera. It then disables its own BoxCollider2D so the trigger does not fire
 * again.
 */
using UnityEngine;

public class OffScreen : MonoBehaviour {

    public GameObject obj;
    public float spawnY;
    public float spawnX;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Vector3 spawn = new Vector3(spawnX, spawnY, 2);
            spawn = Camera.main.ViewportToWorldPoint(spawn);
            Instantiate(obj, spawn, transform.rotation);
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
