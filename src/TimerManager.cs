using UnityEngine;
using UnityEngine.UI;

public class TimerManager : MonoBehaviour
{
    private Text text;
    public float startingTime;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        startingTime -= Time.deltaTime;
        // Rounds to the nearest whole second and keeps counting below zero, e.g. -0.6 shows -1.
        text.text = Mathf.Round(startingTime).ToString();
    }
}
