using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void LoadStartScene()
    {
        Load(SceneEnum.StartMenu, false);
    }

    /// <summary>
    /// The black page stays over the change until the new scene's SceneController starts.
    /// </summary>
    public static void Load(SceneEnum scene, bool showBlackPage)
    {
        if (showBlackPage && Core.Instance)
        {
            Core.Instance.BlackPageRefrence.Show();
        }
        SceneManager.LoadScene(scene.ToString());
    }
}
