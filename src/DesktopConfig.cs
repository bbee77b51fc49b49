using UnityEngine;

/// <summary>
/// Keeps which files were rescued in the game (1 = rescued) in PlayerPrefs and shows them on the
/// desktop.
/// </summary>
public class DesktopConfig : MonoBehaviour
{
    public static DesktopConfig instance;

    [Header("Files")]
    public int[] fileState;
    public GameObject[] rescuedFiles; // shown while their file is rescued

    void Awake()
    {
        instance = this;

        fileState = new int[rescuedFiles.Length];
        for (int i = 0; i < fileState.Length; i++)
        {
            fileState[i] = PlayerPrefs.GetInt("file" + i, 0);
        }
        ShowFiles();
    }

    public void SetFile(int nr, int state)
    {
        fileState[nr] = state;
        PlayerPrefs.SetInt("file" + nr, state);
        ShowFiles();
    }

    public void ResetFiles()
    {
        for (int i = 0; i < fileState.Length; i++)
        {
            fileState[i] = 0;
            PlayerPrefs.SetInt("file" + i, 0);
        }
        ShowFiles();
    }

    void ShowFiles()
    {
        for (int i = 0; i < fileState.Length; i++)
        {
            rescuedFiles[i].SetActive(fileState[i] == 1);
        }
    }
}
