using UnityEngine;

/// <summary>
/// Drifts clouds left and moves the leftmost child past the rightmost one as the camera nears the
/// right edge.
/// </summary>
public class CloudMovement : MonoBehaviour
{
    #region Attributes
    public float backgroundSize;

    private Transform cameraTransform;
    private Transform[] layers;

    private float viewZone = 10;
    private int leftIndex;
    private int rightIndex;

    public float movementSpeed;
    #endregion
    #region Methods

    // Use this for initialization
    void Start()
    {
        cameraTransform = Camera.main.transform;
        layers = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            // Children are assumed laid out from left to right in order.
            layers[i] = transform.GetChild(i); //sets layer in scene to child game object - to make it easier to deal with parallax.
        }


        leftIndex = 0;
        rightIndex = layers.Length - 1;

    }

    // Update is called once per frame
    void Update()
    {
        // continually moving to the left
        transform.localPosition += -Vector3.right * (movementSpeed * Time.deltaTime);

        // find camera's position
        Vector3 camPosition = cameraTransform.position;

        // if position of camera is greater than the right layer - minus view zone so it doesnt glitch.
        if (camPosition.x > layers[rightIndex].transform.position.x - viewZone)
        {
            ScrollRight();
        }
    }

    // function for scrolling right
    private void ScrollRight()
    {
        // Places the left layer one backgroundSize past the right one, so backgroundSize must
        // equal one layer's width.
        layers[leftIndex].localPosition = Vector3.right * (layers[rightIndex].localPosition.x + backgroundSize);
        rightIndex = leftIndex;
        leftIndex++;

        if (leftIndex == layers.Length)
        {
            leftIndex = 0;
        }

    }
    #endregion
}
