/*
 * Keeps the selected palette's player and enemy colours and puts its lookup texture on the camera
 * filter. Awake restores the index saved under "palette", and every change saves it again. One
 * index selects from all four palette arrays, so they must be the same length. The next and
 * previous steps wrap around the ends.
 */
using UnityEngine;
using Colorful;

/// <summary>
/// The colour palettes: player and enemy colours plus the lookup texture of the camera's filter.
/// The choice is kept in PlayerPrefs "palette".
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static ColorManager instance;

    [Header("Palettes")]
    public string[] paletteNames;
    public Color[] playerColors;
    public Color[] enemyColors;
    public Texture2D[] paletteTextures;
    public LookupFilter3D lookupFilter;

    [Header("Current")]
    public int curPalette;
    public Color playerColor;
    public Color enemyColor;

    void Awake()
    {
        instance = this;
        ChangePalette(PlayerPrefs.GetInt("palette", 0));
    }

    public void ChangePalette(int nr)
    {
        curPalette = nr;
        playerColor = playerColors[nr];
        enemyColor = enemyColors[nr];
        lookupFilter.LookupTexture = paletteTextures[nr];
        PlayerPrefs.SetInt("palette", nr);
    }

    public void NextPalette()
    {
        ChangePalette((curPalette + 1) % paletteTextures.Length);
    }

    public void PreviousPalette()
    {
        // Adding the length before the modulo keeps the result non-negative: with 4 textures,
        // going back from 0 gives (0 - 1 + 4) % 4 = 3.
        ChangePalette((curPalette - 1 + paletteTextures.Length) % paletteTextures.Length);
    }

    public Texture2D PaletteTexture()
    {
        return paletteTextures[curPalette];
    }

    public string PaletteName()
    {
        return paletteNames[curPalette];
    }
}
