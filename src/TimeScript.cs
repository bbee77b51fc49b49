using UnityEngine;

/// <summary>
/// Shows the current local date and time, formatted by the current culture.
/// </summary>
public class TimeScript : MonoBehaviour
{
    private TextMesh thisText;

    void Awake()
    {
        thisText = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        // This rebuilds the string every frame, even though the text only changes once a second.
        thisText.text = System.DateTime.Now.ToString();
    }
}
