/*
 * Matches each level-select button to a GameFlow level by object name, then either opens or locks
 * it. An unlocked level hides the button's first child and gets a click listener that loads the
 * level and stops the music. A locked one shows that child and loses all listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

    public GameObject[] levels;

	// Use this for initialization
	void Start () {
        LevelSelection();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LevelSelection()
    {
        foreach (Level lvl in GameFlow.Instance.GetAllLevel())
        {
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i].name == lvl.levelName)
                {
                    if (lvl.isUnlocked)
                    {
                        levels[i].transform.GetChild(0).gameObject.SetActive(false);
                        // The foreach variable is captured per iteration, so each button keeps its
                        // own level name.
                        levels[i].GetComponent<Button>().onClick.AddListener(delegate { LevelLoadListener(lvl.levelName); });
                        break;
                    }
                    else
                    {
                        levels[i].transform.GetChild(0).gameObject.SetActive(true);
                        levels[i].GetComponent<Button>().onClick.RemoveAllListeners();
                        break;
                    }
                }
            }
        }
    }

    void LevelLoadListener(string name)
    {
        GameFlow.Instance.LevelToLoad(name);
        InGameMusic.Instance.StopMusic();
    }
}
