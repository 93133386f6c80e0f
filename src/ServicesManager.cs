using UnityEngine;

public class ServicesManager : MonoBehaviour {


    public GameObject android;
    public GameObject iOS;

	// Use this for initialization
	void Awake () {
        // Only the iOS object is turned off here; the android object keeps its scene state.
        iOS.SetActive(false);
	}
}
