/*
 * Three small button types drive settings actions: stepping the palette through Settings,
 * reloading scene 0, and resetting files through DesktopConfig. Settings exposes itself as a
 * static instance from Awake and keeps a palette preview and name label in step with ColorManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Colorful;

public class PaletteSelectButton : ButtonClass
{
    public Settings settings;
    public bool next = false;

    public override void DoButton()
    {
        settings.ChangePalette(next);
    }
}

public class RebootButton : ButtonClass
{
    public override void DoButton()
    {
        SceneManager.LoadScene(0);
    }
}
public class ResetProgressButton : ButtonClass
{
    public override void DoButton()
    {
        DesktopConfig.instance.ResetFiles();
    }
}

public class Settings : MonoBehaviour
{
    public static Settings instance;

    [Header("Palette Settings")]
    public LookupFilter3D previewLot;

    public TextMesh paletteName;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ChangePalette(bool next)
    {
        if (next)
            ColorManager.instance.NextPalette();
        else
            ColorManager.instance.PreviousPalette();
        // Read back after the step so that the preview lookup texture and the label show whichever
        // palette ColorManager now holds.
        previewLot.LookupTexture = ColorManager.instance.PaletteTexture();
        paletteName.text = ColorManager.instance.PaletteName();
    }
}
