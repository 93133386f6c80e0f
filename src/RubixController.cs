/*
 * A boss projectile that, once SetInfo has been called, slides horizontally toward the player's x
 * at its own height while spinning. Each Damaged or Reactivate event from BossHealthManager
 * toggles it between moving and frozen. Touching the player deals damage, spawns an impact effect,
 * unsubscribes from the boss events and destroys it; it also destroys itself once the boss is
 * gone.
 */
using UnityEngine;

public class RubixController : MonoBehaviour
{

    public float speed;
    public int projectileDamage = 3;

    private PlayerController player;

    public GameObject impactEffect;

    public float rotationSpeed;

    private Rigidbody2D enemyRigidBody;

    private bool freezeMovement;
    private bool infoSet;

    private BossHealthManager boss;
    // Use this for initialization
    void Start ()
    {
        player = FindObjectOfType<PlayerController>();
        enemyRigidBody = GetComponent<Rigidbody2D>();

        boss = FindObjectOfType<BossHealthManager>();
        boss.Damaged += MovementUpdate;
        boss.Reactivate += MovementUpdate;

    }

    public void SetInfo(float direction)
    {
        if (direction < 0)
        {
            // Only spin is mirrored; travel direction comes from MoveTowards toward the player.
            rotationSpeed = -rotationSpeed;
        }
        infoSet = true;
    }

    // Update is called once per frame

    void Update ()
    {
        if(boss == null)
        {
            Destroy(gameObject);
        }

        if (infoSet && player != null && !freezeMovement)
        {
            enemyRigidBody.angularVelocity = rotationSpeed;
            // y stays fixed and each frame moves at most speed times frame time, e.g. speed 2 at
            // 0.02 seconds per frame moves 0.04.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y), speed * Time.deltaTime);
        }

    }

    public void MovementUpdate()
    {
        freezeMovement = !freezeMovement;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerHealthManager>().DamageTaken(projectileDamage);
            MovementUpdate();
            Instantiate(impactEffect, new Vector3(other.transform.position.x, transform.position.y), other.transform.rotation);
            Unsubscribe();
            Destroy(gameObject);
        }
    }

    public void Unsubscribe()
    {
        boss.Damaged -= MovementUpdate;
        boss.Reactivate -= MovementUpdate;
    }
}
