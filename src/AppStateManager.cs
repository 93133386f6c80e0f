/*
 * Keeps the screen from dimming and keeps this object alive across scene loads.
 */
using UnityEngine;

public class AppStateManager : MonoBehaviour {
	
	bool paused;
	
	// Use this for initialization
	void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(this.gameObject);
    }
}
