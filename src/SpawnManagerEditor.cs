using UnityEngine;

/// <summary>
/// Maps the characters of a code segment to their tile sprites (design-time helper).
/// </summary>
public class SpawnManagerEditor : MonoBehaviour
{
    public Sprite leerzeichen;
    public string characters;
    public Sprite[] sprites;

    /// <summary>
    /// The sprite at the character's index in characters, or leerzeichen when it has none.
    /// </summary>
    public Sprite GetSpriteOfChar(char c)
    {
        int i = characters.IndexOf(c);
        if (i >= 0)
            return sprites[i];

        return leerzeichen;
    }
}
