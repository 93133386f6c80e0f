/*
 * The player's projectile: it travels and spins in the direction the player faced when it spawned,
 * damages an Enemy or Boss it touches, and on any trigger contact spawns an impact effect and
 * destroys itself.
 */
using UnityEngine;

public class NinjaStarController : MonoBehaviour
{
    public float speed;
    public int projectileDamage = 1;

    private PlayerController player;

    public GameObject enenmyDeathEffect;
    public GameObject impactEffect;

    public float rotationSpeed;
	// Use this for initialization
	void Start ()
    {
        player = FindObjectOfType<PlayerController>();

        // Move sets localScale.x to -1 when the player faces left, so the star is mirrored to fly
        // left.
        if (player.transform.localScale.x < 0)
        {
            speed = -speed;
            rotationSpeed = -rotationSpeed;
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        GetComponent<Rigidbody2D>().angularVelocity = rotationSpeed;
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
           other.GetComponent<EnemyHealthManager>().DamageTaken(projectileDamage);
        }
        if (other.tag == "Boss")
        {
            other.GetComponent<BossHealthManager>().DamageTaken(projectileDamage);
        }
        Instantiate(impactEffect, other.transform.position, other.transform.rotation);
        Destroy(gameObject);  
    }
}
