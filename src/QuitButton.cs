/*
 * Component with empty Start and Update, giving it no behaviour.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
