using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one game: scrolls the Mover, keeps the score, pauses, ends and restarts the run, and plays
/// the music. One also sits on the desktop so that its MusicButton finds one; that one stays
/// paused.
/// </summary>
public class GameConfig : MonoBehaviour
{
    public static GameConfig instance;

    [Header("State")]
    public bool gamePaused = true;
    public float score;

    [Header("Player")]
    public Player player;
    public IngameGUI curGUI;

    [Header("Borders")]
    public Transform[] borders = new Transform[2]; // lower-left, upper-right
    public Transform fixedYPosition;

    [Header("Level")]
    public Camera gameCamera;
    public Transform layoutSpawnPos;
    public Transform backgroundPos;
    public GameObject Mover;
    public float scrollSpeed;
    public Sprite[] blockSprites;

    [Header("Audio")]
    public AudioSource music;
    public AudioClip[] BossMusic;
    public AudioClip[] BossSFX;
    public float maxVol = 1f;

    IEnumerator curFade;

    void Awake()
    {
        instance = this;
        maxVol = PlayerPrefs.GetInt("music", 1);
    }

    void OnEnable()
    {
        // The desktop's GameConfig becomes the instance again when the desktop is shown.
        instance = this;
    }

    void Update()
    {
        if (gamePaused) return;

        Mover.transform.position += new Vector3(0, scrollSpeed * Time.deltaTime, 0);
    }

    /// <summary>
    /// y plus this frame's scroll, so a target moves along with the level.
    /// </summary>
    public float MoveAccordingToSpeed(float y)
    {
        if (gamePaused) return y;
        return y + scrollSpeed * Time.deltaTime;
    }

    //Score
    public void SetScore(float amount)
    {
        score += amount;
        curGUI.SetScore(score);
    }

    public void GetPoint(int value)
    {
        SetScore(value);
    }

    public void SetTimeScale(float timeScale, float pitch)
    {
        Time.timeScale = timeScale;
        music.pitch = pitch;
    }

    public void SwitchToBoss(int bossNumber)
    {
        StartCoroutine(StartListMusic(BossMusic[bossNumber], 0, 1f));
    }

    //Game flow
    public void StartGame()
    {
        gamePaused = false;
        player.Spawn();
    }

    public void PlayerDied()
    {
        GameOver(false);
    }

    public void EndGame()
    {
        GameOver(true);
    }

    void GameOver(bool ending)
    {
        gamePaused = true;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        EnemyManager.instance.PauseEnemies(true);

        int oldHighscore = PlayerPrefs.GetInt("highscore", 0);
        SubmitScoreOnQuit();
        curGUI.ShowScoreMenu((int)score, oldHighscore, ending);
    }

    public void OpenPauseMenu()
    {
        gamePaused = true;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        EnemyManager.instance.PauseEnemies(true);
        curGUI.ShowPauseMenu();
    }

    public void ResumeGame()
    {
        gamePaused = false;
        EnemyManager.instance.PauseEnemies(false);
        curGUI.HidePauseMenu();
    }

    public void RestartGame()
    {
        GlobalConfig.instance.DoSwitchToGameModule(LevelManager.instance.endless);
    }

    /// <summary>
    /// Stores the score as the highscore when it is higher.
    /// </summary>
    public void SubmitScoreOnQuit()
    {
        if ((int)score > PlayerPrefs.GetInt("highscore", 0))
            PlayerPrefs.SetInt("highscore", (int)score);
    }

    //Music
    /// <summary>
    /// After delay, plays clip and fades it in from 0 to maxVol over fadetime.
    /// </summary>
    public IEnumerator StartListMusic(AudioClip clip, float delay, float fadetime)
    {
        yield return new WaitForSeconds(delay);

        music.clip = clip;
        music.volume = 0;
        music.Play();
        FadeMusic(maxVol, fadetime);
    }

    public void MuteAudio(float time)
    {
        FadeMusic(0, time);
    }

    public void UnmuteAudio(float time)
    {
        FadeMusic(maxVol, time);
    }

    /// <summary>
    /// Runs one fade on this object; a new fade stops the one before.
    /// </summary>
    void FadeMusic(float target, float time)
    {
        if (curFade != null)
            StopCoroutine(curFade);

        curFade = Fade(target, time);
        StartCoroutine(curFade);
    }

    IEnumerator Fade(float target, float time)
    {
        if (time <= 0)
        {
            music.volume = target;
            yield break;
        }

        // Unscaled, so slow motion does not stretch the fade.
        float speed = Mathf.Abs(target - music.volume) / time;
        while (music.volume != target)
        {
            music.volume = Mathf.MoveTowards(music.volume, target, speed * Time.unscaledDeltaTime);
            yield return null;
        }
    }
}
