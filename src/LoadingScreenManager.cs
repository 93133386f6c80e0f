using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by name, or a level of the flow by its level name.
/// </summary>
public static class LoadingScreenManager
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public static void LoadScene(Level level)
    {
        LoadScene(level.levelName);
    }
}
