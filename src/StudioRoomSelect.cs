/*
 * Drives one studio door. While the player stands in its trigger, a tap on the door or the J key
 * opens it, slides it left and asks SceneSwitch to change room; for the elevator it calls the lift
 * instead. The static doorsEntered list, shared by all doors, keeps at most roomLimit room names
 * as the path of rooms entered. Exit doors use this list to decide whether to step back one room
 * or return to the main studio. The static doorEntered remembers the last door used, so that
 * door's sprite can be reset on returning to the main studio. SceneSwitch's RoomSwitchCo calls
 * ResetDoor on every door during the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StudioRoomSelect : MonoBehaviour
{
    public Sprite[] doorState;
    public GameObject[] liftDoors;
    SpriteRenderer door;
    SceneSwitch switcher;
    /// <summary>
    /// Static and shared by all doors; each door's Start empties it.
    /// </summary>
    static string doorEntered;
    bool clickable;
    public static List<string> doorsEntered = new List<string>();
    /// <summary>
    /// With a limit of 2, entering a third room drops the oldest name, so [A, B] followed by C
    /// becomes [B, C].
    /// </summary>
    static int roomLimit = 2;
    Vector3 originalPos;
    string doorName;
    /// <summary>
    /// Distance in units the door slides left before the room switch.
    /// </summary>
    float slideLimit = 2f;
    /// <summary>
    /// Set when the player enters this trigger and cleared on exit, along with clickable.
    /// </summary>
    PlayerController player;

    // Use this for initialization
    void Start()
    {
        originalPos = transform.position;
        switcher = FindObjectOfType<SceneSwitch>();
        door = GetComponent<SpriteRenderer>();
        doorEntered = string.Empty;


    }

    // Update is called once per frame
    void Update()
    {

        // clickable is only true while the player is inside this door's trigger and the door has
        // not yet been used.
        if (clickable)
        {



            // Any touch whose world point lies on this door's collider turns off the player's
            // jumping.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                Vector2 touchPos = new Vector2(wp.x, wp.y);

                if (GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    player.gameObject.GetComponent<PlayerController>().canJump = false;
                }
            }


            // Only touches that have just begun can open a door; a ray from the camera finds the
            // collider under the finger.
            for (var j= 0; j < Input.touchCount; j++)
            {
                Touch touchs = Input.GetTouch(j);
                if (touchs.phase == TouchPhase.Began)
                {
                    print("Touch Confirmed");
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(j).position).origin,Camera.main.ScreenPointToRay(Input.GetTouch(j).position).direction, Mathf.Infinity);
                    if (hit.collider == null)
                    {
                        continue;
                    }
                    // The hit collider must carry this tag and share this door's name, so a door
                    // reacts only to a tap on an object of its own name.
                    if(hit.collider.gameObject.tag == "StudioRoomTrigger" && hit.collider.gameObject.name == gameObject.name)
                    {
                        // The green room stays locked until the key card pickup has set
                        // studioKeyCard. A locked tap flashes the icon and gives jumping back.
                        if(gameObject.name == "GreenRoom" && !player.studioKeyCard)
                        {
                            FindObjectOfType<IconFlash>().Play();
                            player.gameObject.GetComponent<PlayerController>().canJump = true;
                            return;
                        }
                        player.gameObject.GetComponent<PlayerController>().canJump = false;
                        player.gameObject.GetComponent<PlayerHealthManager>().StartInvincible();
                        player.gameObject.GetComponent<Animator>().SetTrigger("DoorEnter");
                        ChangeDoorState(1);
                        StartCoroutine("DoorSlide");
                        // Cleared so the same door cannot be triggered again while it slides.
                        clickable = false;

                    }else if(hit.collider.gameObject.tag == "MainStudioTrigger" && hit.collider.gameObject.name == gameObject.name)
                    {

                        player.gameObject.GetComponent<PlayerController>().canJump = false;
                        player.gameObject.GetComponent<PlayerHealthManager>().StartInvincible();
                        player.gameObject.GetComponent<Animator>().SetTrigger("DoorEnter");
                        ChangeDoorState(1);
                        StartCoroutine("DoorSlide");
                        clickable = false;

                    }else if(hit.collider.gameObject.tag == "ElevatorTrigger" && hit.collider.gameObject.name == gameObject.name)
                    {
                        // The elevator neither slides nor switches room; CallingElevator hands
                        // over to Level10Scene.
                        StartCoroutine("CallingElevator");
                        clickable = false;
                    }
                  


                }


            }



        // Keyboard path: acts on this door's own tag without a tap and leaves canJump unchanged,
        // but otherwise mirrors the touch branches.
        if (Input.GetKeyDown(KeyCode.J))
        {
            if (gameObject.tag == "StudioRoomTrigger")
            {
                if (gameObject.name == "GreenRoom" && !player.studioKeyCard)
                {
                    FindObjectOfType<IconFlash>().Play();
                    return;
                }
                player.gameObject.GetComponent<PlayerHealthManager>().StartInvincible();
                ChangeDoorState(1);
                StartCoroutine("DoorSlide");

            }
            else if (gameObject.tag == "MainStudioTrigger")
            {
                player.gameObject.GetComponent<PlayerHealthManager>().StartInvincible();
                ChangeDoorState(1);
                StartCoroutine("DoorSlide");



            }
            else if (gameObject.tag == "ElevatorTrigger")
            {
                StartCoroutine("CallingElevator");
            }


            player.gameObject.GetComponent<Animator>().SetTrigger("DoorEnter");

            clickable = false;
        }

        }

    }

    /// <summary>
    /// Stops the player, plays the door sound and waits 0.3 s. It then moves the door 0.05 units
    /// left per frame until slideLimit is covered; from x 1.0 it stops at about -1.0 after roughly
    /// 40 frames.
    /// </summary>
    IEnumerator DoorSlide()
    {
        player.gameObject.GetComponent<PlayerController>().StopMovement();
        Vector3 doorPosition = transform.position;
        float maxSlide = doorPosition.x - slideLimit;
        AudioExtension.PlaySFX(transform.root.GetComponent<AudioSource>());
      
        yield return new WaitForSeconds(0.3f);
        while(transform.position.x > maxSlide)
        {
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y);
            yield return null;
        }
        transform.root.GetComponent<AudioSource>().Stop();
        // An exit with at most one room in the history returns to the main studio, clears the
        // history and resets the sprite of the door last entered.
        if (gameObject.name.Contains("Exit") && doorsEntered.Count<=1)
        {
            switcher.RoomSwitch("MainStudio", true);
           
            doorsEntered.Clear();

            StudioRoomSelect[] doors = FindObjectsOfType<StudioRoomSelect>();
            foreach(StudioRoomSelect door in doors)
            {
                if(door.gameObject.name == doorEntered)
                {
                    door.ChangeDoorState(0);
                    break;
                }
            }
        }
        else if (gameObject.name.Contains("Exit") && doorsEntered.Count > 1)
        {
            // Drops the newer entry and returns to the older room, so [A, B] becomes [A] and the
            // switch goes to A.
            doorsEntered.RemoveAt(1);
            switcher.RoomSwitch(doorsEntered[0], true);
            doorEntered = gameObject.name;
        }
        else
        {
            // Entering a room records its name, dropping the oldest one when the list is at
            // roomLimit.
            if (doorsEntered.Count == roomLimit)
            {
                doorsEntered.RemoveAt(0);
                doorsEntered.Add(gameObject.name);
            }
            else
            {
                doorsEntered.Add(gameObject.name);
            }
            // false tells SceneSwitch the player is entering, which places the exit door and
            // increments roomsEntered.
            switcher.RoomSwitch(gameObject.name, false);
            doorEntered = gameObject.name;
        }
    }

    /// <summary>
    /// Called by SceneSwitch during the fade, restoring the door's start position and state-0
    /// sprite.
    /// </summary>
    public void ResetDoor()
    {
        transform.position = originalPos;
        ChangeDoorState(0);
    }

    /// <summary>
    /// Sprites come from SceneSwitch's doorState, not this door's own array: index 0 is the state
    /// ResetDoor sets, and 1 is the state set when a door is used.
    /// </summary>
    void ChangeDoorState(int i)
    {
        door.sprite = switcher.doorState[i];
    }

    /// <summary>
    /// Only the player arms the door and sets the DoorZone animator flag.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            player =  other.GetComponent<PlayerController>();
            player.gameObject.GetComponent<Animator>().SetBool("DoorZone", true);
            clickable = true;
        }
    }

  


    /// <summary>
    /// Leaving the trigger gives jumping back, clears the DoorZone flag and disarms the door.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {       
                player.gameObject.GetComponent<Animator>().SetBool("DoorZone", false);
                player.canJump = true;
                player = null;
                clickable = false;      
        }
    }

    /// <summary>
    /// Lights LiftLight for one second, then plays the door animation and sound and sends "Proceed"
    /// to Level10Scene.
    /// </summary>
    IEnumerator CallingElevator()
    {
        player.gameObject.GetComponent<PlayerController>().StopMovement();
        //light blinking
        SpriteRenderer liftLight = GameObject.Find("LiftLight").GetComponent<SpriteRenderer>();
        liftLight.enabled = true;
        yield return new WaitForSeconds(1f);
        player.gameObject.GetComponent<PlayerController>().canJump = false;
        player.gameObject.GetComponent<Animator>().SetTrigger("DoorEnter");
        AudioExtension.PlaySFX(GetComponent<AudioSource>());
        FindObjectOfType<Level10Scene>().SendMessage("Proceed");
        liftLight.enabled = false;

        clickable = false;
    }


}
