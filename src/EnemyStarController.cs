/*
 * An enemy projectile that does nothing until its spawner calls SetInfo; from then on Update holds
 * its spin and horizontal speed each frame while gravity keeps the vertical part. It passes
 * through other enemies, damages the player, and on any non-enemy contact spawns an impact effect
 * and destroys itself.
 */
using UnityEngine;

public class EnemyStarController : MonoBehaviour {

    public float speed;
    public int projectileDamage = 3;

    public GameObject impactEffect;

    public float rotationSpeed;

    private Rigidbody2D enemyRigidBody;

    private bool infoSet;
	// Use this for initialization
	void Start ()
    {
        enemyRigidBody = GetComponent<Rigidbody2D>();		
	}

    public void SetInfo(float direction)
    {
        // A negative direction mirrors both travel and spin.
        if(direction < 0)
        {
            speed = -speed;
            rotationSpeed = -rotationSpeed;
        }
        infoSet = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(infoSet)
        {
            enemyRigidBody.angularVelocity = rotationSpeed;
            enemyRigidBody.velocity = new Vector2(speed, enemyRigidBody.velocity.y);
        }	
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Enemy")
        {
            if (other.tag == "Player")
            {
                other.GetComponent<PlayerHealthManager>().DamageTaken(projectileDamage);
            }
            Instantiate(impactEffect, other.transform.position, other.transform.rotation);
            Destroy(gameObject);
        }
    }
}
