/*
 * Keeps the ordered list of levels parsed from the NewLevelFlow text resource, along with the
 * current level, unlock flags and ticket pieces, and saves the flags through PlayerPrefsBool.
 * Instance creates a persistent GameFlow on first use, and Awake parses the file, so the list
 * exists by the time Instance returns. Scenes report their name through SetLevel, LevelToLoad
 * unlocks and loads by name, FindNextLevel advances from the current level, and TicketAcquired
 * unlocks the last entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using UnityEngine.SceneManagement;
public class GameFlow : MonoBehaviour
{
    public static GameFlow _instance;
    private TextAsset levelFlow;
    private List<Level> levels;
    private LevelManager levelManager;
    private Level currentLevel;
    private Level levelToLoad;
    private int ticketPieces;
    private int ticketPiecesNeeded = 10;
    private bool gameCompleted = false;
    public static GameFlow Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameFlowObject = new GameObject("GameFlow");
                // AddComponent runs Awake at once, and Awake assigns _instance, so the first call
                // already returns the new component.
                gameFlowObject.AddComponent<GameFlow>();
                DontDestroyOnLoad(gameFlowObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        levelFlow = Resources.Load("NewLevelFlow") as TextAsset;
        levels = new List<Level>();
        ReadFile();
    }

    public Level GetCurrentLevel()
    {
        return currentLevel;
    }

    public List<Level> GetAllLevel()
    {
        return levels;
    }

    /// <summary>
    /// Searches every entry by name and unlocks the match, saving it under the name plus "
    /// IsUnlocked", before loading. A levelToLoad already set by FindNextLevel takes priority over
    /// the match. The field is cleared at the end, and an unknown name loads nothing.
    /// </summary>
    public void LevelToLoad(string levelname)
    {
        foreach (Level level in levels)
        {
            if (levelname == level.levelName)
            {
                if (levelToLoad == null)
                {
                    levelToLoad = level;
                }
                if (!levelToLoad.isUnlocked)
                {
                    levelToLoad.isUnlocked = true;
                    PlayerPrefsBool.SetBool(levelToLoad.levelName + " IsUnlocked", true);
                }
                LoadingScreenManager.LoadScene(levelToLoad);
            }
        }
        levelToLoad = null;
    }

    public void SetLevel(string levelname)
    {
        foreach (Level level in levels)
        {
            if (levelname == level.levelName)
            {
                currentLevel = level;
            }
        }
    }

    /// <summary>
    /// Returns the index of the last entry named like LevelManager.level, or 0 when none matches,
    /// the same value as the first level.
    /// </summary>
    public int GetLevelIndex()
    {
        int index = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].levelName == LevelManager.level)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only this class's, and clears the in-memory flags;
    /// currentLevel is kept.
    /// </summary>
    public void ResetAllData()
    {
        PlayerPrefs.DeleteAll();
        ticketPieces = 0;
        foreach (Level level in levels)
        {
            level.isUnlocked = false;
            level.hasBeenPlayed = false;
        }
    }

    public void NewGameStart()
    {
        LevelToLoad("Level01World");
    }

    public void FindNextLevel()
    {
        // The loop body breaks on its first pass. With 12 entries and currentLevel at index 4,
        // levels[5] loads; at index 10 or 11 the menu branch runs.
        for (int i = levels.IndexOf(currentLevel); i < levels.Count; i++)
        {
            // The second-to-last entry ends the story. Finishing it, or the last entry (reached
            // only through tickets), unlocks the music player and returns to the main menu.
            if (i >= levels.Count - 2)
            {
                if (!PlayerPrefsBool.GetBool("MusicPlayerUnlocked"))
                {
                    PlayerPrefsBool.SetBool("MusicPlayerUnlocked", true);
                }
                InGameMusic.Instance.MainMenu();
                SceneManager.LoadScene("MainMenu");
                break;
            }
            else
            {
                levelToLoad = levels[i + 1];
                LevelToLoad(levelToLoad.levelName);
                break;
            }
        }
    }

    /// <summary>
    /// An empty list gives true. Otherwise every entry, including the ticket-only last one, must be
    /// unlocked.
    /// </summary>
    public bool IsGameCompleted()
    {
        bool completed = true;
        foreach (Level level in levels)
        {
            if (!level.isUnlocked)
            {
                completed = false;
                break;
            }
        }
        Debug.Log("Completed: " + completed);
        return completed;
    }

    public void TicketAcquired()
    {
        // Unlocks the last level when the count reaches exactly ticketPiecesNeeded (10).
        ticketPieces++;
        // The per-level flag is saved so that ReadFile counts this piece again on the next launch.
        PlayerPrefsBool.SetBool(currentLevel.levelName + "Ticket", true);
        if (ticketPieces == ticketPiecesNeeded)
        {
            PlayerPrefsBool.SetBool("PlaneTicket", true);
            levels[levels.Count - 1].isUnlocked = true;
            PlayerPrefsBool.SetBool(levels[levels.Count - 1].levelName + " IsUnlocked", true);
        }
    }

    public void ReadFile()
    {
        string[] line = levelFlow.text.Split('\n');
        for (int i = 0; i < line.Length; i++)
        {
            // Only lines with no leading spaces become levels; blank lines do not. Tabs are not
            // trimmed here, so a tab-indented line still counts.
            if (line[i].Length - line[i].TrimStart(' ').Length == 0 && line[i].Trim().Length > 0)
            {
                Level level = new Level();
                // Tabs, carriage returns and spaces are removed anywhere in the line, so a
                // trailing carriage return from a CRLF file does not reach the name.
                level.levelName = Regex.Replace(line[i], @"\t|\n|\r| ", string.Empty);
                level.isUnlocked = PlayerPrefsBool.GetBool(level.levelName + " IsUnlocked");
                // Pieces won in earlier launches count toward the last level.
                if (PlayerPrefsBool.GetBool(level.levelName + "Ticket"))
                {
                    ticketPieces++;
                }
                levels.Add(level);

                // Only a level on the very first line becomes currentLevel, and its unlock is set
                // in memory without being saved.
                if (i == 0)
                {
                    currentLevel = level;
                    currentLevel.isUnlocked = true;
                }
            }
        }
    }
}
