using UnityEngine;

/// <summary>
/// Keeps this object when a new scene loads.
/// </summary>
public class DontDestroyObject : MonoBehaviour {



    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }



}
