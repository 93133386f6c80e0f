/*
 * Plays the object's Animation on request, ignoring calls that arrive while it is already playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconFlash : MonoBehaviour {

    private SpriteRenderer image;
    private Animation anim;

	void Start () {
        anim = GetComponent<Animation>();
    }
	
	void Update () {
		
	}

    public void Play ()
    {
        Debug.Log("Called");
        if(!anim.isPlaying)
            anim.Play();
    }
}
