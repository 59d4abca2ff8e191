/*
 * Base for scene roots that hides Core's black page when the scene starts.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
    public SceneEnum MyScene;

    protected virtual void Start()
    {
        HideBlackPage();
    }

    public void HideBlackPage()
    {
        if (Core.Instance)
        {
            Core.Instance.BlackPageRefrence.Hide();
        }
    }
}
