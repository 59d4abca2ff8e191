/*
 * Persistent scene controller stored as a static instance in Awake; in Start it survives scene
 * loads, caps the frame rate at 30 and loads the start scene.
 */
using UnityEngine;

public class Core : SceneController
{
    private static Core _refrence;

    public BlackPage BlackPageRefrence;


    public static Core Instance { get { return _refrence; } }
    private void Awake()
    {
        _refrence = this;
    }
    protected override void Start()
    {
        DontDestroyOnLoad(gameObject);

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
        Scenes.LoadStartScene();
    }
}
