/*
 * Walks an enemy back and forth by moving its transform directly, turning whenever the edgeCheck
 * circle stops overlapping the whatIsWall layers. With a SurvivalManager present, it instead homes
 * in on the player's x. The overlap is tested in FixedUpdate and acted on in Update, with
 * notAtEdge carrying the result between the two loops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class EnemyPatrol : MonoBehaviour {


    public float moveSpeed;
    public bool moveRight;

    bool survivalMode;

    Transform player;

    SurvivalManager survivalManager;
    EnemyHealthManager health;

    public Transform wallCheck;
    public float wallCheckRadius;
    public LayerMask whatIsWall;

    bool notAtEdge;

    public Transform edgeCheck;


    void Start () {

        survivalManager = FindObjectOfType<SurvivalManager>(); // this is being used for when the enemy survival manager is in effect
        if (survivalManager != null) {
            survivalMode = true;

            player = survivalManager.GetPlayer();
        }

    }

    void FixedUpdate () {
       
        // This is true while something on the whatIsWall layers lies within wallCheckRadius of
        // edgeCheck. False means the enemy has stepped past a platform edge.
        notAtEdge = Physics2D.OverlapCircle(edgeCheck.position, wallCheckRadius, whatIsWall);
    }
    void Update () {
        if (!survivalMode) {// IF NOT IN SURVIVAL MODE
            if (!notAtEdge) {
                moveRight = !moveRight;
                // Turned once until the next physics step checks the edge again.
                notAtEdge = true;
            }
            if (moveRight) {
                // The facing here is the mirror of EnemyMovement's: moving right uses an x scale
                // of -1.
                transform.localScale = new Vector3(-1f, 1f, 1f);
                transform.position += new Vector3(moveSpeed, 0f, 0f) * Time.deltaTime;
            } else {
                transform.localScale = new Vector3(1f, 1f, 1f);
                transform.position += new Vector3(-moveSpeed, 0f, 0f) * Time.deltaTime;
            }
        } else { // IF ENEMY IS IN SURVIVAL, PUT THIS
            Vector3 targetPosition = new Vector3(player.position.x, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            // When the x values are equal, neither branch runs and the facing is unchanged.
            if (player.position.x < transform.position.x)
                transform.localScale = new Vector3(-1f, 1f, 1f);
            else if (player.position.x > transform.position.x) {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
    /// <summary>
    /// Draws the edge-check circle in the editor while the object is selected, which helps when
    /// sizing wallCheckRadius.
    /// </summary>
    private void OnDrawGizmosSelected () {
        Gizmos.DrawSphere(edgeCheck.position, wallCheckRadius);
    }
}
