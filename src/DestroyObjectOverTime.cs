using UnityEngine;

public class DestroyObjectOverTime : MonoBehaviour
{
    public float lifeTime;
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        // Counts down in scaled time, so nothing expires while timeScale is 0.
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            // RubixCube objects unsubscribe before they are destroyed.
            if (gameObject.name.Contains("RubixCube"))
            {
                GetComponent<RubixController>().Unsubscribe();
            }
            Destroy(gameObject);
        }
    }
}
