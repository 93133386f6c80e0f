using UnityEngine;

public class Skateboard : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Marks the player grounded when it touches an object on the "Grounded" layer.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Grounded"))
        {
            FindObjectOfType<PlayerController>().isGrounded = true;
        }
    }
}
