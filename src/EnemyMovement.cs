/*
 * Moves a ground enemy in one of two modes, fixed in Start by whether a SurvivalManager exists. In
 * survival mode the enemy walks its transform toward the player's x. Otherwise it sets its
 * Rigidbody2D's x velocity from moveRight and faces that way. Patrol flips moveRight every 3
 * seconds, EdgeChecker flips it at walls and edges, and freezeMovement stops velocity updates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;




public class EnemyMovement : MonoBehaviour {
    public float moveSpeed;
    public bool moveRight;

    public bool patrol;

    bool survivalMode;
    public bool freezeMovement;
    public bool stationary;

    Transform player;
    Animator anim;
    SurvivalManager survivalManager;
    EnemyHealthManager health;

    public Transform wallCheck;
    public float wallCheckRadius;
    public LayerMask whatIsWall;

    bool isHittingWall;

    public Transform edgeCheck;



    float turnTimer = 3f;

    void Start () {

        survivalManager = FindObjectOfType<SurvivalManager>(); // this is being used for when the enemy survival manager is in effect
        if(survivalManager != null) {
            survivalMode = true;

            player = survivalManager.GetPlayer();
        }

        anim = GetComponent<Animator>();

        // The Stationary parameter is only ever set to true here and never cleared.
        if(stationary) anim.SetBool("Stationary", stationary);


    }

    void FixedUpdate () {

        if (patrol) { // MOVING BY PATROL, TOGGLES MOVING RIGHT EVERY 3 SECONDS
            // This counts in FixedUpdate, where deltaTime is the fixed step, so with a 0.02 s step
            // the turn comes after 150 physics steps.
            turnTimer -= Time.deltaTime;
            if (turnTimer < 0f) {
                moveRight = !moveRight;
                turnTimer = 3f;
            }
        }
    }

    void Update () {
        if (!survivalMode) {// IF NOT IN SURVIVAL MODE
            // While frozen, the last velocity is left in place rather than zeroed.
            if (!freezeMovement) {
                if (moveRight) {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                    // Only x is replaced; the current y velocity is kept, so gravity and falling
                    // still apply.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                } else {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
        }else { // IF ENEMY IS IN SURVIVAL, PUT THIS
            Vector3 targetPosition = new Vector3(player.position.x, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            // When the x values are equal, neither branch runs and the facing stays as it was.
            if (player.transform.position.x > transform.position.x)
            transform.localScale = new Vector3(1f, 1f, 1f);
            else if(player.transform.position.x < transform.position.x) {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }
}
