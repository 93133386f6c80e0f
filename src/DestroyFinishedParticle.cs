using UnityEngine;

public class DestroyFinishedParticle : MonoBehaviour {
    private ParticleSystem thisParticleSystem;
	// Use this for initialization
	void Start ()
    {
        thisParticleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		// The object is removed when the particle system stops playing or leaves the screen,
		// whichever comes first.
		if (!thisParticleSystem.isPlaying)
        {
            Destroy(gameObject);
        }
	}

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
