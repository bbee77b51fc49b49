using UnityEngine;

/// <summary>
/// Attached to objects meant to survive scene changes; as shown, Awake does nothing.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
    }
}
