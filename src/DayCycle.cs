/*
 * Fades two stacked sky sprites as the run's distance grows. Each time the manager's distance
 * counter passes the next checkpoint, the top sprite's alpha drops by one and the bottom's rises
 * by one, or the reverse after the midpoint. At the midpoint the two colours trade renderers and
 * the direction flips. Once the alphas are back at 255 and 117, Swap loads the next of four colour
 * pairs, wrapping after the last.
 */
using UnityEngine;

public class DayCycle : MonoBehaviour
{
    #region Declarations
    public SpriteRenderer[] skyOrder;

    public Sprite[] daySprites;

    private enum DayTransition { DayToDawn, DawnToNight, NightToDawn, DawnToDay };

    /// <summary>
    /// Top starts at 255 and bottom at 117; they meet at 186 after 69 steps, since 255 − 69 = 186 =
    /// 117 + 69.
    /// </summary>
    private float topColourAlpha = 255f;
    private float bottomColourAlpha = 117f;
    private float midwayColourAlpha = 186f;

    private bool bounceAlphaValueBack;

    private Color a = Color.white;
    private Color32 day = new Color32(0, 173, 239, 255);
    private Color32 test = new Color32(102, 178, 255, 255);
    private Color32 dawn = new Color32(255, 128, 0, 255);
    private Color32 night = new Color32(46, 13, 46, 255);

    private DayTransition dayTransition;
    private int dayIndex = 0;

    //speed that we change the value by
    private float dayChangeValue = 5000f;

    /// <summary>
    /// Distance between fade steps. With 69 steps to the midpoint and 69 back, one colour phase
    /// spans 138 × 72.46 ≈ 10,000 distance.
    /// </summary>
    private float distanceValueIncrement = 72.46f; //How long it will take to change from on phase to next
    private float nextDistanceCheckPoint = 72.46f; // the subsequent checkpoints
    private float firstDistanceCheckpoint = 72.46f; // the first checkpoint

    private bool updating = false;

    private bool dayCycleCompleted = false;

    private PlayerController player;
    private EndlessManager manager;
    #endregion

    void Start()
    {
        //assign things
        dayTransition = DayTransition.DayToDawn;

        skyOrder[0].color = new Color32(0, 173, 239, (byte)topColourAlpha);
        skyOrder[1].color = new Color32(255, 128, 0, (byte)bottomColourAlpha);

        player = GameObject.FindObjectOfType<PlayerController>();

        nextDistanceCheckPoint = distanceValueIncrement;

        manager = GameObject.FindObjectOfType<EndlessManager>();
    }

    void Update()
    {
        // The checkpoint advances by one increment per step, so a jump past several checkpoints is
        // caught up over later frames, one step each.
        if (manager.distanceCounter > nextDistanceCheckPoint && !updating)
        {
            updating = true;
            UpdateDayCycle();
        }
    }

    void UpdateDayCycle()
    {
        nextDistanceCheckPoint += distanceValueIncrement;

        Color32 topColour = skyOrder[0].color;
        Color32 bottomColour = skyOrder[1].color;

        // False fades the top out and the bottom in; true does the reverse after the midpoint.
        if (bounceAlphaValueBack == false)
        {
            topColour.a -= 1;
            bottomColour.a += 1;
        }
        else if (bounceAlphaValueBack == true)
        {
            topColour.a += 1;
            bottomColour.a -= 1;
        }

        skyOrder[0].color = topColour;
        skyOrder[1].color = bottomColour;

        // Both alphas are 186 here, so moving the colours between renderers trades hues with no
        // jump in alpha. Later steps read the swapped colours back from skyOrder.
        if (topColour.a == midwayColourAlpha && bottomColour.a == midwayColourAlpha)
        {
            Debug.Log("Bounce");
            bounceAlphaValueBack = true;
            skyOrder[1].color = topColour;
            skyOrder[0].color = bottomColour;
        }

        // Back at the starting alphas, the phase is over and the next colour pair is loaded.
        if (topColour.a == topColourAlpha && bottomColour.a == bottomColourAlpha)
        {
            Debug.Log("Swap");
            Swap();   
        }

        updating = false;
    }

    void Swap()
    {
        // dayIndex runs 0 to 3 and wraps to match the four DayTransition values, e.g. 3 goes to 0,
        // DayToDawn.
        if (dayIndex < 3)
        {
            dayIndex++;
        }
        else
        {
            dayIndex = 0;
        }

        dayTransition = (DayTransition)dayIndex;

        switch (dayTransition)
        {
            case DayTransition.DayToDawn:
                skyOrder[0].color = new Color32(day.r, day.g, day.b, (byte)topColourAlpha);
                skyOrder[1].color = new Color32(dawn.r, dawn.g, dawn.b, (byte)bottomColourAlpha);
                break;
            case DayTransition.DawnToNight:
                skyOrder[0].color = new Color32(dawn.r, dawn.g, dawn.b, (byte)topColourAlpha);
                skyOrder[1].color = new Color32(night.r, night.g, night.b, (byte)bottomColourAlpha);
                break;
            case DayTransition.NightToDawn:
                skyOrder[0].color = new Color32(night.r, night.g, night.b, (byte)topColourAlpha);
                skyOrder[1].color = new Color32(dawn.r, dawn.g, dawn.b, (byte)bottomColourAlpha);
                break;
            case DayTransition.DawnToDay:
                skyOrder[0].color = new Color32(dawn.r, dawn.g, dawn.b, (byte)topColourAlpha);
                skyOrder[1].color = new Color32(day.r, day.g, day.b, (byte)bottomColourAlpha);
                break;
        }

        // The new pair starts with the top fading out again.
        bounceAlphaValueBack = false;
    }
}
