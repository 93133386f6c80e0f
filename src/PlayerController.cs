/*
 * Drives the player character: each frame Update feeds arrow-button or axis input into Move,
 * handles touch and button jumps, applies knock-back and ladder climbing, and sets animator flags
 * from vertical motion. Jump allows one first jump and one double jump, tracked by jumped and
 * doubleJumped, which touching a MovingPlatform clears. Firing runs through FireProjectileChecker,
 * which plays the animation, calls FireProjectile and waits out a cooldown. Skating mode skips the
 * joystick and moves forward at a fixed speed. Power-ups and PlayerHealthManager act through
 * public fields such as gravityBind, moveSpeed, canJump and survivalBoostProjectile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour 
{
    public VirtualJoystick joystick;
    public RectTransform joystickSprite;
    private float joystickOriginalPos;
    public float moveSpeed;

    public float jumpHeight;
    public float movement;
    public Vector2 playerVeclocity;

    public bool studioKeyCard;

    public Rigidbody2D playerRigidbody;

    public bool startProjectileAnim;
    public bool isSkateBoarding;
    public bool canJump = true;
    /// <summary>
    /// Set to "Higher" or "Lower" by Update from vertical motion; SkateboardJump waits while it
    /// reads "Higher".
    /// </summary>
    private string jumpPosition = string.Empty;

    public Transform groundCheck;
    public float groundCheckRadius;
    public LayerMask whatIsGround;
    public bool isGrounded;
    public bool touchJump;

    private bool isInvicible;
    private bool coroutineRunning;

    public float hAxis;
    public bool stopMovement;

    public int directionalTouchInput;

    public bool jumped;
    public bool doubleJumped;

    private Text infoText;
    private bool onPlatform;

    //ladder functionality
    public float climbSpeed;
    private float climbVelocity;

    //fire projectile
    public bool firedProjectile;
    public int projectileQuantity;

    /// <summary>
    /// The body's starting gravity scale, put back when grounded, since ladder climbing sets the
    /// scale to zero.
    /// </summary>
    private float gravityStore;
    public bool gravityBind;

    //Ladder level
    public bool onLadder;

    //EndlessRunner
    private Animator anim;

    //Projectile
    public Transform projectilePoint;
    public GameObject projectile;

    public float projectileDelay;
    /// <summary>
    /// Starts at zero, so the first cooldown after a shot ends on the next frame; after that it is
    /// reset to projectileDelay.
    /// </summary>
    private float projectileDelayCounter;

    //knock back

    public float knockBack;
    /// <summary>
    /// Seconds of knock-back left; Update applies the push and counts this down by frame time while
    /// it is above zero.
    /// </summary>
    public float knockBackCount;
    public float knockBackLength;
    public bool knockFromRight;

    //Ice Level
    public bool slippery;

    //passenger
    public bool joystickPushingUp;

    /// <summary>
    /// Last vertical position seen by Update, used to tell rising, falling and resting apart.
    /// </summary>
    private float previousY;

    public bool survivalBoostProjectile;

    void Awake()
    {
        if (isSkateBoarding)
        {
            // Skating starts at rest; StartSkating raises the speed after a short delay.
            moveSpeed = 0f;
        }
        playerRigidbody = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        canJump = true;
        // The on-screen joystick is looked up only outside endless mode and skating; its starting
        // x is where StopMovement snaps it back to.
        if (FindObjectOfType<EndlessManager>() == false && isSkateBoarding == false)
        {
            joystickSprite = GameObject.Find("Joystick").GetComponent<RectTransform>();
            joystickOriginalPos = joystickSprite.position.x;
        }

        // Survival mode starts with five projectiles, other modes with none, and the count is
        // mirrored into the static PlayerProjectilesManager.projectiles.
        if (FindObjectOfType<SurvivalManager>())
        {
            projectileQuantity = 5;
        }
        else
        {
            projectileQuantity = 0;
        }

        PlayerProjectilesManager.projectiles = projectileQuantity;

        playerVeclocity = playerRigidbody.velocity;
        gravityStore = playerRigidbody.gravityScale;
        anim = GetComponent<Animator>();

        // Skating mode never starts FireProjectileChecker, so startProjectileAnim has no effect
        // there.
        if (isSkateBoarding)
        {
            StartCoroutine("StartSkating");
        }
        else
        {
            StartCoroutine("FireProjectileChecker");
        }
    }

    void FixedUpdate()
    {
        if (isGrounded)
        {
            // Restores normal gravity once grounded, undoing the zero scale set while climbing.
            playerRigidbody.gravityScale = gravityStore;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(groundCheck.position, groundCheckRadius);
    }

    void Update()
    {
        // On a moving platform the player's y changes with the platform, so this y-based test is
        // skipped and the collision handlers set Grounded instead.
        if (!onPlatform)
        {
            // Any change in y since the last frame counts as airborne; the same y two frames
            // running counts as grounded.
            if (previousY != transform.position.y)
            {
                anim.SetBool("Grounded", false);
                if(transform.position.y > previousY)
                {
                    jumpPosition = "Higher";
                }
                else
                {
                    jumpPosition = "Lower";
                }
                previousY = transform.position.y;
            }
            else
            {
                anim.SetBool("Grounded", true);
            }

        }

        // The arrow buttons move the player as the joystick does.
        Move(directionalTouchInput != 0 ? directionalTouchInput : CrossPlatformInputManager.GetAxis("Horizontal"));

        //Touch Input for Mobile
        if (touchJump && canJump)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    if (t.phase == TouchPhase.Began)
                    {
                        // Only taps on the right half of the screen count as jumps, checking the
                        // first two touches.
                        if (Input.GetTouch(0).position.x > Screen.width / 2 || (Input.touchCount > 1 && Input.GetTouch(1).position.x > Screen.width / 2))
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                            {
                                // A tap over a UI element is not treated as a jump.
                                if (!IsPointerOverUIObject())
                                {
                                    // One jump a frame, however many touches began in it.
                                    Jump();
                                    break;
                                }
                            }
                        }
                    }
                }
               
            }
        }
        // The Jump button is not gated by touchJump or canJump.
        if(Input.GetButtonDown("Jump"))
        {
            Jump();
        }

       // Knock-back overwrites velocity each frame: facing right adds 6 to x, facing left negates
       // x and subtracts 6, and y is set to knockBack; e.g. facing right at rest gives (6,
       // knockBack).
       if(knockBackCount > 0)
        {
            if(transform.localScale.x > 0)
            {
                playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x + 6, knockBack);
            }
            else if(transform.localScale.x < 0)
            {
                playerRigidbody.velocity = new Vector2(-playerRigidbody.velocity.x - 6, knockBack);
            }

            knockBackCount -= Time.deltaTime;
        }

       //Ladder code
       if(onLadder)
        {
            // Zero gravity holds the player on the ladder and vertical speed follows the Vertical
            // axis, e.g. climbSpeed 4 at axis 0.5 gives 2 upward.
            playerRigidbody.gravityScale = 0;
            climbVelocity = climbSpeed * Input.GetAxis("Vertical");
            playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x, climbVelocity);
        }
        else if(!onLadder && isGrounded)
        {
            playerRigidbody.gravityScale = gravityStore;
        }
    }

    public void Move(float moveInput)
    {
        // hAxis keeps the raw input even when stopMovement zeroes it below.
        hAxis = moveInput;

        //if a knock back is occurring, then stop movement
        if(stopMovement)
        {
            moveInput = 0;
        }

        // Facing is stored in the sign of localScale.x, which NinjaStarController and knock-back
        // read; zero input keeps the last facing.
        if (moveInput > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (moveInput < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        if(!isSkateBoarding)
        {
            if (moveInput == 0)
            {
                anim.SetBool("Walking", false);
            }
            else
            {
                anim.SetBool("Walking", true);
            }
        }

        if (isSkateBoarding)
        {
            // Skating ignores input and always moves forward at moveSpeed.
            movement = moveSpeed * 1;
        }
        else
        {
            movement = moveSpeed * moveInput;
        }

        // moveSpeed is applied twice: moveSpeed 3 and input 0.5 give movement 1.5 and an x
        // velocity of 4.5, and a skating moveSpeed of 3.5 gives 12.25.
        playerRigidbody.velocity = new Vector2(movement * moveSpeed, playerRigidbody.velocity.y);
    }

    public void StopMovement()
    {
        if(!isSkateBoarding)
        {
            anim.SetBool("Walking", false);
            // Snaps the joystick graphic back to its starting x and zeroes both horizontal input
            // sources, so the next Move sees no input.
            joystickSprite.position = new Vector2(joystickOriginalPos, joystickSprite.position.y);
            Joystick.ResetJoystick();
            CrossPlatformInputManager.SetAxisZero("Horizontal");
            directionalTouchInput = 0;
        }
    }

    public void EnableMovement()
    {
        Joystick.resetPosition = false;
    }

    //Jump button for Player
    public void Jump()
    {
        // gravityBind, set by the GravityBind power-up, blocks every jump.
        if(gravityBind)
        {
            return;
        }
        if (!isSkateBoarding)
        {
            anim.SetTrigger("Jump");
        }

        // The first jump is allowed when grounded or while airborne before any jump, e.g. after
        // walking off a ledge; otherwise the next branch allows one double jump.
        if (isGrounded || !isGrounded && !jumped)
        {
            // coroutineRunning keeps a second SkateboardJump from starting before the first has
            // finished.
            if(isSkateBoarding && !coroutineRunning)
            {
                StartCoroutine("SkateboardJump");
                coroutineRunning = true;
            }
            else if(isSkateBoarding == false)
            {
                anim.SetBool("Jumped", jumped);
            }

            playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x, jumpHeight);
            jumped = true;
        }  
        else if (!doubleJumped && jumped == true)
        {
            if(isSkateBoarding)
            {
                anim.SetTrigger("SkateJump");
            }
            playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x, jumpHeight);
            doubleJumped = true;
        }
    }

    public void FireProjectile()
    {
        // Fires when ammo remains and no cooldown is pending, or at any time while
        // RapidProjectiles has set survivalBoostProjectile.
        if ((!firedProjectile && projectileQuantity > 0) || survivalBoostProjectile)
        {
            Instantiate(projectile, projectilePoint.position, projectilePoint.rotation);
            projectileQuantity -= 1;
            PlayerProjectilesManager.projectiles = projectileQuantity;
            // Setting firedProjectile starts the cooldown loop in FireProjectileChecker.
            firedProjectile = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.transform.tag == "MovingPlatform")
        {
            // Parenting to the platform carries the player with it, and clearing both jump flags
            // makes jumping available again.
            onPlatform = true;
            jumped = false;
            doubleJumped = false;
            transform.parent = other.transform;
            anim.SetBool("Grounded", true);
            isGrounded = true;
        } 
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "GroundCollider")
        {
           
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {      
        if(other.transform.tag == "MovingPlatform")
        {
            // Leaving the platform unparents the player and marks it airborne.
            transform.parent = null;
            isGrounded = false;
            onPlatform = false;
            anim.SetBool("Grounded", false);
        }
        if(other.gameObject.name.Contains("Slippery"))
        {
        }
    }

    //Used for mobile controls
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);

        if(Input.touchCount > 0)
        {
            // The loop leaves the position at the last touch, so only that touch is tested against
            // the UI.
            for(int i = 0; i < Input.touchCount; i++)
            {
                eventDataCurrentPosition.position = new Vector2(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y);
            }   
        }
       
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // Any UI hit under that position counts as being over UI.
        return results.Count > 0;
    }

    //Starts a coroutine for skateboard Jump animations
    private IEnumerator SkateboardJump()
    {
        anim.SetTrigger("SkateJump");
        // Waits while the player is still rising, then switches to the decline animation.
        while (jumpPosition =="Higher")
        {
            yield return null;
        }
        anim.SetTrigger("SkateJumpDecline");
        coroutineRunning = false;
    }

    //Starts a coroutine for firing projectiles
    private IEnumerator FireProjectileChecker()
    {
        // canProcess lets one fire request through per cooldown; a request made meanwhile stays
        // pending in startProjectileAnim until the cooldown ends.
        bool canProcess = true;
       while(true)
        {
            if (startProjectileAnim)
            {
                if (canProcess)
                {
                    anim.SetTrigger("FireProjectile");
                    // The projectile spawns 0.2 seconds after the animation trigger.
                    yield return new WaitForSeconds(0.2f);
                    FireProjectile();
                    startProjectileAnim = false;
                    canProcess = false;
                }
            }
            // Holds the loop until the cooldown ends, e.g. projectileDelay 0.5 gives half a second
            // between shots once the counter has been set.
            while (firedProjectile)
            {
                projectileDelayCounter -= Time.deltaTime;
                if (projectileDelayCounter <= 0)
                {
                    projectileDelayCounter = projectileDelay;
                    firedProjectile = false;
                    canProcess = true;
                }
                yield return null;
            }
            yield return null;
        }
        
    }

    //Starts a coroutine for skateboard movement
    private IEnumerator StartSkating()
    {
        // After 0.4 seconds the skate animation starts and moveSpeed becomes 3.5, which Move turns
        // into forward motion.
        yield return new WaitForSeconds(0.4f);
        anim.SetTrigger("StartSkate");
        moveSpeed = 3.5f;
    }
}
