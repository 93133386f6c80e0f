/*
 * Moves the player between studio rooms behind a fade to black. StudioRoomSelect doors call
 * RoomSwitch with a room name and whether the player is leaving. RoomSwitch finds the room's
 * index, sets where that room's exit door goes and starts RoomSwitchCo. The coroutine fades out,
 * resets every door and activates the target room along with only the contents whose names contain
 * its name. It then places the player and exit door, updates roomsEntered, hands the room to the
 * camera, fades back in and returns control. Update drives the fade by moving transition between 0
 * and 1 over duration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneSwitch : MonoBehaviour
{
    /// <summary>
    /// Rooms are looked up by exact name; roomContents are matched by whether their name contains
    /// the current room's name.
    /// </summary>
    public GameObject[] rooms;
    public GameObject[] roomContents;
    public Sprite[] doorState;
    public GameObject currentRoom;
    public GameObject lift;
    public GameObject finalRoom;
    public GameObject roomExit;
    Vector3 doorEnterPosition;
    Vector3 doorExitPos;
    /// <summary>
    /// Player position when the first room is entered from the main studio, used to place the
    /// player again on returning there.
    /// </summary>
    Vector2 firstRoomEnterPos;

    public Transform playerRoomSpawn;
    public string room;
    public int roomIndex;

    public Image fadeOverlay;

    public float duration;
    public float fadeDuration = 0.25f;
    public float transition;
    bool isInTransition;
    bool isShowing;
    bool exiting;

    /// <summary>
    /// Number of rooms deep the player is: it rises on each entry, drops on a nested exit and
    /// resets to zero on return to the main studio.
    /// </summary>
    public int roomsEntered;

    PlayerController player;
    CameraContoller cameraC;

    /// <summary>
    /// Fixed floor height the player is placed at after every switch.
    /// </summary>
    float playerY = -1.635f; 

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        cameraC = FindObjectOfType<CameraContoller>();
        // doorsEntered is static and so outlives scene loads; clearing it here starts this scene
        // with an empty room history.
        StudioRoomSelect.doorsEntered.Clear();
    }

    // Update is called once per frame
    void Update()
    {
        if (isInTransition)
        {
            // Steps transition by deltaTime/duration each frame. With duration 0.2 at 60 fps each
            // frame adds about 0.083, so a fade takes about 12 frames.
            transition += (isShowing) ? Time.deltaTime * (1 / duration) : -Time.deltaTime * (1 / duration);
            fadeOverlay.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, transition);
            // The fade ends once the value passes outside 0..1, slightly beyond the end.
            // Color.Lerp clamps t, so the overlay still settles at fully black or fully clear.
            if (transition > 1 || transition < 0)
            {
                isInTransition = false;
            }
        }
    }

    /// <summary>
    /// showing true fades to black starting from 0, and false fades from black starting from 1;
    /// either way it overwrites the public duration.
    /// </summary>
    void Fade(bool showing, float durationT)
    {
        isShowing = showing;
        isInTransition = true;
        duration = durationT;
        transition = (isShowing) ? 0 : 1;
    }


    IEnumerator RoomSwitchCo()
    {

        Fade(true, 0.2f);
        // The room is only changed once the screen is fully black, so the switch is hidden.
        while (isInTransition)
        {
            yield return null;
        }
        player.GetComponent<Animator>().SetBool("DoorZone", false);
        player.GetComponent<Animator>().SetTrigger("DoorExit");

        // Every door in the scene goes back to its starting position and state-0 sprite.
        StudioRoomSelect[] doors = FindObjectsOfType<StudioRoomSelect>();
        foreach (StudioRoomSelect door in doors)
        {
            door.ResetDoor();
        }
        currentRoom.SetActive(false);

        // roomIndex was set by RoomSwitch; if no room name matched, the earlier value is used.
        currentRoom = rooms[roomIndex];
        currentRoom.SetActive(true);
        foreach (GameObject obj in roomContents)
        {
            // Substring match, so an object named, say, "RedRoomProps" stays active in "RedRoom",
            // as does any object whose name contains the room name.
            if (obj.name.Contains(currentRoom.name))
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }

        // Recorded before the player is moved, so it is the position at the door used from the
        // main studio.
        if (roomsEntered == 0)
        {
            firstRoomEnterPos = player.transform.position;
        }
        if (!exiting) //if player is entering a new door
        {
            // Remembered so that a later exit from a deeper room can place the player beside this
            // door.
            doorEnterPosition = player.transform.position;
            roomExit.SetActive(true);
            roomExit.transform.position = doorExitPos;
        }
        else //if they are exiting a room
        {
            roomExit.SetActive(false);


        }

        // When exiting past more than one room, the player is placed 2.5 units right of the door
        // used to enter and the count drops by one; otherwise 2.5 units left of the first door and
        // the count resets.
        if (exiting)
        {
            if (roomsEntered > 1)
            {
                player.transform.position = new Vector2(doorEnterPosition.x + 2.5f, playerY);
                roomsEntered--;
                roomExit.transform.position = doorExitPos;
                roomExit.SetActive(true);
            }
            else if (roomsEntered <= 1)//player went back to main studio
            {
                player.transform.position = new Vector2(firstRoomEnterPos.x - 2.5f, playerY);
                roomsEntered = 0;
            }


        }
        else //player is entering a room
        {
            // The exit door has just been placed at doorExitPos, and the player goes 2.5 units
            // right of it. With the red room's x of -6.3, the player lands at x -3.8.
            player.transform.position = new Vector2(roomExit.transform.position.x + 2.5f, playerY);
            roomsEntered++;
        }
        // The camera is told about the new room before the fade-in, so it already shows that room.
        cameraC.ChangeSheet(currentRoom);
        Fade(false, 0.2f);
        while (isInTransition)
        {
            yield return null;
        }
        // The overlay is hidden once the fade-in completes; RoomSwitch turns it on again for the
        // next switch.
        fadeOverlay.gameObject.SetActive(false);
        player.GetComponent<Animator>().SetTrigger("DoorReset");
        // Undoes the invincibility and movement stop the door applied when it was opened.
        player.gameObject.GetComponent<PlayerHealthManager>().StopInvincible();
        player.gameObject.GetComponent<PlayerController>().EnableMovement();
        player.gameObject.GetComponent<PlayerController>().canJump = true;
    }

    /// <summary>
    /// status true means the player is leaving a room rather than entering one.
    /// </summary>
    public void RoomSwitch(string roomTemp, bool status)
    {
        exiting = status;

        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].name == roomTemp)
            {
                roomIndex = i;
                break;
            }
        }

        fadeOverlay.gameObject.SetActive(true);
        // y defaults to 0.6 and is only overridden for Blue and Green.
        doorExitPos.y = 0.6f;
        // Case-sensitive substring checks in this order, so the first match wins. "MainStudio"
        // matches none of them and keeps the previous x.
        if (roomTemp.Contains("Red"))
        {
            doorExitPos.x = -6.3f;
        }
        else if (roomTemp.Contains("Blue"))
        {
            doorExitPos.x = -4.04f;
            doorExitPos.y = 0.68f;
        }
        else if (roomTemp.Contains("Green"))
        {
            doorExitPos.x = -4.25f;
            doorExitPos.y = 0.76f;
        }
        else if (roomTemp.Contains("A"))
        {
            doorExitPos.x = -6.32f;

        }
        else if (roomTemp.Contains("B"))
        {
            doorExitPos.x = -4.73f;

        }
        else if (roomTemp.Contains("C"))
        {
            doorExitPos.x = -4.53f;

        }

        // Started by name; the fade itself is driven by Update.
        StartCoroutine("RoomSwitchCo");


    }



}
