using UnityEngine;

/// <summary>
/// Attached to objects meant to survive scene changes.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
