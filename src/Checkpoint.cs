using UnityEngine;

/// <summary>
/// Player trigger. It holds the LevelManager found at start.
/// </summary>
public class Checkpoint : MonoBehaviour {
    public LevelManager levelManager;
	// Use this for initialization
	void Start () {
        levelManager = FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            
        }
    }
}
