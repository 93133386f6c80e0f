/*
 * Damages the player on trigger or collision contact. After first touching ground, it rolls in a
 * randomly chosen direction with a fixed horizontal speed and spin.
 */
using UnityEngine;

public class RollingBoulder : MonoBehaviour
{
    public float speed;
    private PlayerController player;
    public GameObject impactEffect;
    public float rotationSpeed;
    private Rigidbody2D boulderRigidBody;
    /// <summary>
    /// -1 means not yet grounded; Update applies no velocity until a ground hit sets it to 0 or 1.
    /// </summary>
    private int direction = -1;
    private bool hitGround;
    public int projectileDamage = 3;

    void Start ()
    {
        boulderRigidBody = GetComponent<Rigidbody2D>();
    }

    void Update ()
    {
        if (direction != -1)
        {
            boulderRigidBody.angularVelocity = rotationSpeed;
            boulderRigidBody.velocity = new Vector2(speed, boulderRigidBody.velocity.y);
        }
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<PlayerHealthManager>().DamageTaken(projectileDamage);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "GroundCollider" && !hitGround)
        {
            // Integer Random.Range(0, 2) yields 0 or 1; 0 flips both speed and spin, so a speed of
            // 5 becomes -5.
            direction = Random.Range(0, 2);
            if (direction == 0)
            {
                rotationSpeed = -rotationSpeed;
                speed = -speed;
                hitGround = true;
            }
            else
            {
                hitGround = true;
            }
        }
        if(other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerHealthManager>().DamageTaken(projectileDamage);
        }
    }
}
