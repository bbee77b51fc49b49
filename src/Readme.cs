using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty behaviour; it has no logic of its own.
/// </summary>
public class Readme : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
