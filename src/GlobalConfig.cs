using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives on the desktop (scene 0) and switches between the desktop and a game module.
/// </summary>
public class GlobalConfig : MonoBehaviour
{
    public static GlobalConfig instance;

    [Header("Desktop")]
    public GameObject desktop; // icons, windows, clock and the desktop's GameConfig
    public Camera desktopCamera;

    [Header("Game Module")]
    public GameObject gameModulePrefab;
    GameObject curGameModule;

    [Header("Options")]
    public bool relativeTouch = true;
    public bool cheat;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Developer cheat: hits cost no weapon. Off unless the scene sets it.
    /// </summary>
    public bool IsCheat()
    {
        return cheat;
    }

    /// <summary>
    /// Hides the desktop and starts a fresh game module (also used to restart a run).
    /// </summary>
    public void DoSwitchToGameModule(bool endless)
    {
        if (curGameModule != null)
            Destroy(curGameModule);

        // A run that ended in slow motion must not hand it to the next one.
        Time.timeScale = 1;

        desktop.SetActive(false);
        desktopCamera.enabled = false;

        curGameModule = Instantiate(gameModulePrefab);
        curGameModule.GetComponentInChildren<LevelManager>().endless = endless;
    }

    public void DoSwitchToDesktopModule()
    {
        if (curGameModule != null)
            Destroy(curGameModule);

        Time.timeScale = 1;
        desktopCamera.enabled = true;
        desktop.SetActive(true);
    }

    public void Reboot()
    {
        SceneManager.LoadScene(0);
    }
}
