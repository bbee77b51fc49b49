using UnityEngine;

/// <summary>
/// Shows short-lived glitch errors on the desktop.
/// </summary>
public class GlitchManager : MonoBehaviour
{
    public static GlitchManager instance;

    public GameObject glitchErrorPrefab;
    public float lifetime = 0.3f;

    void Awake()
    {
        instance = this;
    }

    public void DoGlitchError(Vector3 pos)
    {
        GameObject go = Instantiate(glitchErrorPrefab, pos, Quaternion.identity);
        Destroy(go, lifetime);
    }
}
