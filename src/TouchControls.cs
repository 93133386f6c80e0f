/*
 * Handles on-screen buttons by writing to the scene's PlayerController: the arrows set
 * directionalTouchInput to -1 or 1, and releasing them sets 0. Jump is forwarded only when canJump
 * is true, and attack only raises the animation flag.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour
{
    private PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LeftArrowPressed() {
        Debug.Log("Left Pressed");
        player.directionalTouchInput = -1;
    }

    public void RightArrowPressed() {
        Debug.Log("Right Pressed");
        player.directionalTouchInput = 1;
    }

    public void UnPressedArrow() {
        player.directionalTouchInput = 0;
    }

    public void JumpButtonPressed() {
        if(player.canJump){
            player.Jump();
        }
    }

    public void AttackButtonPressed() {
        // Needs at least one projectile; the count isn't reduced here.
        if(player.projectileQuantity > 0){
            player.startProjectileAnim = true;
        }
    }

    public void PauseButtonPressed() {
        
    }
}
