using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    private PlayerController controller;
    // Ground colliders touched now; walking onto the next one enters it before the last exits.
    private int groundContacts;

    // Start is called before the first frame update
    void Start()
    {
        // Must be placed on a child of the object that has the PlayerController.
        controller = transform.parent.gameObject.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "GroundCollider") {
            // Landing on any GroundCollider clears both jump flags, so a jump and a double jump
            // are available again.
            groundContacts++;
            controller.isGrounded = true;
            controller.jumped = false;
            controller.doubleJumped = false;
        }
    }

    void OnTriggerExit2D (Collider2D other) {
        if (other.tag == "GroundCollider") {
            groundContacts--;
            controller.isGrounded = groundContacts > 0;
        }
    }
}
