using UnityEngine;

/// <summary>
/// Holds the input device and platform the game runs with, as set by the scene.
/// </summary>
public class DeviceManager : MonoBehaviour
{
    public static DeviceManager instance;

    [Header("Device")]
    public ControlDevice controlDevice;
    public curDevice device;
    public bool is916;

    void Awake()
    {
        instance = this;
    }
}
