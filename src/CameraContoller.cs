/*
 * Keeps the camera's x on the player every frame, holding its y and z, and clamps it between
 * cameraBoundsMin and cameraBoundsMax. The upper bound comes from the child count of the current
 * sheet. Start computes it in every scene except Level04Survival, and ChangeSheet recomputes it
 * whenever the sheet is swapped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraContoller : MonoBehaviour
{
    public PlayerController player;
    public bool isFollowing;
    public float cameraBoundsMax;
    public float cameraBoundsMin = -0.67f;
    public int sheetCount;
    public GameObject sheet;
    public float xOffset;
    public float yOffset;
    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        isFollowing = true;
        if (SceneManager.GetActiveScene().name != "Level04Survival")
        {
            SetBounds();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(player.transform.position.x, transform.position.y, transform.position.z);
        if (transform.position.x <= cameraBoundsMin)
        {
            transform.position = new Vector3(cameraBoundsMin, transform.position.y, transform.position.z);
        }
        else if (transform.position.x >= cameraBoundsMax)
        {
            transform.position = new Vector3(cameraBoundsMax, transform.position.y, transform.position.z);
        }
    }

    void SetBounds()
    {
        // Two children are left out of the count. With 5 children, sheetCount is 3 and
        // cameraBoundsMax is 19.15 × 3 − 18.5 = 38.95.
        sheetCount = sheet.transform.childCount - 2;
        cameraBoundsMax = (19.15f * sheetCount) - 18.5f;
    }

    public void ChangeSheet(GameObject gO)
    {
        sheet = gO;
        SetBounds();
    }


}
