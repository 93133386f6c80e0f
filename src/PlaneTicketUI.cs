using UnityEngine;

/// <summary>
/// The plane ticket on the HUD, one piece per level; LevelManager sends UpdateTicketStatus when
/// this level's piece is picked up.
/// </summary>
public class PlaneTicketUI : MonoBehaviour
{
    public GameObject[] ticketPieces;

    void UpdateTicketStatus()
    {
        ticketPieces[GameFlow.Instance.GetLevelIndex()].SetActive(true);
    }
}
