/*
 * Bobs the object up and down at moveSpeed per second, reversing direction each time a countdown
 * of switchTimer seconds runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class DroidHover : MonoBehaviour {

    public bool movingDown;
    public float moveSpeed;
    float timerCountDown;
    public float switchTimer = 1f;

    void Start () {
        timerCountDown = switchTimer;
    }

    void Update () {
        timerCountDown -= Time.deltaTime;

        // With switchTimer 1 and moveSpeed 2, each leg covers about 2 units before it flips.
        if (timerCountDown < 0) {
            movingDown = !movingDown;
            timerCountDown = switchTimer;
        }

        if (!movingDown) {
            transform.position += new Vector3(0f, moveSpeed, 0f) * Time.deltaTime;
        } else {
            transform.position += new Vector3(0f, -moveSpeed, 0f) * Time.deltaTime;
        }
    }
}
