/*
 * Sets horizontal velocity from the Horizontal axis each frame while keeping vertical velocity;
 * moveSpeed is applied twice, so moveSpeed 2 at full input gives 4.
 */
using UnityEngine;

public class TempController : MonoBehaviour {

    public float moveSpeed;
    public float jumpHeight;
    public float movement;
    public Vector2 playerVeclocity;

    private Rigidbody2D playerRigidbody;

	// Use this for initialization
	void Start () {
        playerRigidbody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
        Move(Input.GetAxis("Horizontal"));

	}

    public void Move(float moveInput)
    {
        movement = moveSpeed * moveInput;
        playerRigidbody.velocity = new Vector2(movement * moveSpeed, playerRigidbody.velocity.y);
    }
}
