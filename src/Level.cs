/*
 * Holds one level's name and progress flags; GameFlow creates these records and updates them.
 */
using UnityEngine;

public class Level
{
    public Level()
    {

    }

    public string levelName { get; set; }

    public int rescueRequirement { get; set; }

    public bool isUnlocked { get; set; }

    public bool hasBeenPlayed { get; set; }

    public bool hasBeenCompleted { get; set; }
}
