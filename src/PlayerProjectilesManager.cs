using UnityEngine;
using UnityEngine.UI;

public class PlayerProjectilesManager : MonoBehaviour
{
   /// <summary>
   /// Static so pickups can set the count without a reference to this component.
   /// </summary>
   public static int projectiles;
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        projectiles = GameObject.FindObjectOfType<PlayerController>().projectileQuantity;
    }

    // Update is called once per frame
    void Update()
    {
        // DeductPoints can take the count below zero; it is clamped on the next frame, so 1 minus
        // 2 shows x0.
        if(projectiles < 0)
        {
            projectiles = 0;
        }
        text.text = "x" + projectiles.ToString();
    }
    public static void AddPoints(int points){
        projectiles += points;
    }

    public static void DeductPoints(int points){
        projectiles -= points;
    }

    public static void Reset(){
    }
}
