/*
 * Reverses the parent's EnemyMovement direction when this trigger enters an object named with
 * "Wall", or when it leaves a non-wall object tagged GroundCollider, which is a platform edge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


using System.Linq;

public class EdgeChecker : MonoBehaviour {

    EnemyMovement movement;

	void Start () {
        // The parent must carry EnemyMovement, because both trigger handlers write to it.
        movement = transform.parent.gameObject.GetComponent<EnemyMovement>();
	}

	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.name.Contains("Wall")) {
            movement.moveRight = !movement.moveRight;
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (!other.gameObject.name.Contains("Wall") && other.tag == "GroundCollider") {
            movement.moveRight = !movement.moveRight;
        }
    }
}
