/*
 * Runs one scripted scene, chosen by sceneType, when StartScene is called. A camera pan glides
 * sceneCamera toward the first destination and raises Finished when it arrives. A speech scene
 * finds the scene's SceneSpeech component and enables it. PanningCo calls CameraPan once per
 * frame, and the camera keeps its own z, so only x and y move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameScene : MonoBehaviour {

    public enum SceneType
    {
        CameraPan,
        CameraPanAndSpeech,
        Speech
    }

    public Transform[] destination;

    public Transform sceneCamera;

    public PlayerController player;

    public float panSpeed;

    public GameObject mainHUD;
    public ScreenFader screenFader;

    public event Action Finished;

    public SceneType sceneType;

    public bool advance;

    private SceneSpeech speech;

	void Awake () {
		
	}

    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void StartScene()
    {
        switch (sceneType)
        {
            case SceneType.CameraPan:
                StartCoroutine("PanningCo");
                break;
            case SceneType.CameraPanAndSpeech:
                break;
            case SceneType.Speech:
                speech = FindObjectOfType<SceneSpeech>();
                Speech();
                break;
        }
    }

    void CameraPan()
    {
        sceneCamera.position = Vector3.MoveTowards(sceneCamera.position, new Vector3(destination[0].position.x, destination[0].position.y, sceneCamera.position.z), Time.deltaTime * panSpeed);
    }

    void CameraPAnAndSpeech()
    {

    }

    void Speech()
    {
        speech.enabled = true;
    }

    IEnumerator PanningCo()
    {
        Vector3 setDestination = new Vector3(destination[0].position.x, destination[0].position.y, sceneCamera.position.z); 
        
        // MoveTowards lands exactly on the target once a step covers the remaining distance, so
        // the equality test does end the loop. For example, 3 units at panSpeed 2 and 60 fps moves
        // about 0.033 per frame and arrives after roughly 90 frames.
        while(sceneCamera.position != setDestination)
        {
            CameraPan();
            yield return null;
        }

        if(Finished != null)
        {
            Finished();
        }
    }

    private void EnableElements()
    {
        sceneCamera.GetComponent<CameraContoller>().enabled = true;
        player.enabled = true;
        mainHUD.SetActive(true);
    }
}
