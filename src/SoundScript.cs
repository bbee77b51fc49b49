/*
 * Plays sound effects as one-shots on one shared AudioSource, so overlapping effects mix rather
 * than cut each other off. Callers reach the component through the static instance that Awake
 * sets, and each Play method only picks its clip field.
 */
using UnityEngine;

/// <summary>
/// Plays the one-shot sound effects through one AudioSource.
/// </summary>
public class SoundScript : MonoBehaviour
{
    public static SoundScript instance;

    public AudioSource source;

    [Header("Clips")]
    public AudioClip playerHit;
    public AudioClip blockExplode;
    public AudioClip blockHit;
    public AudioClip enemyExplode;
    public AudioClip error;
    public AudioClip filePickup;
    public AudioClip glitchpointPickup;
    public AudioClip[] weaponPickup; // indexed by weaponNr

    void Awake()
    {
        // Any Play call made before this Awake runs finds instance still null.
        instance = this;
    }

    public void PlayOneTimeSound(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }

    public void PlayBlockExplodeSound()
    {
        PlayOneTimeSound(blockExplode);
    }

    public void PlayBlockHitSound()
    {
        PlayOneTimeSound(blockHit);
    }

    public void PlayEnemyExplodeSound()
    {
        PlayOneTimeSound(enemyExplode);
    }

    public void PlayErrorSound()
    {
        PlayOneTimeSound(error);
    }

    public void PlayFilePickupSound()
    {
        PlayOneTimeSound(filePickup);
    }

    public void PlayGlitchpointPickupSound()
    {
        PlayOneTimeSound(glitchpointPickup);
    }

    public void PlayWeaponPickupSound(int weaponNr)
    {
        // weaponNr must be a valid index into weaponPickup, which holds one clip per weapon
        // number.
        PlayOneTimeSound(weaponPickup[weaponNr]);
    }
}
