/*
 * Lets other code show or hide this object through two public calls.
 */
using UnityEngine;

public class JoystickBlocker : MonoBehaviour {

	void Start () {
    }

	void Update () {
	}

    public void Activate()
    {
        gameObject.SetActive(true);
    }
    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
