using UnityEngine;

/// <summary>
/// This destroys its own GameObject in Awake, so the object and its children never survive to the
/// first frame.
/// </summary>
public class DestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
