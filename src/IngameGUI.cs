/*
 * Drives the in-game HUD and its menus: the boss health bar, the score readout, and the pause,
 * rescued and score windows. Start hides the boss bar and every window, and callers then show or
 * update them. The boss bar is a sprite scaled on X, where a percentage of 1 equals maxScale. It
 * starts a looping blink once health falls below 30 percent. Score changes give the score box a
 * short scale punch.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

public class IngameGUI : MonoBehaviour
{
    public GameConfig gameConfig;

    [Header("Overall")]
    public GameObject GameGUI;
    public GameObject MenuGUI;

    [Header("Score")]
    public Transform scoreParent;
    public Transform scoreBox;
    public TextMesh scoreText;

    Tween scoreTween;

    [Header("BossHP")]
    public Transform bossCounter;
    /// <summary>
    /// Keeps CheckCounter from stacking a second blink loop.
    /// </summary>
    bool bossCounterBlinking;
    Tween blink;

    [Header("Menues")]
    public GameObject pauseMenu;
    public GameObject rescuedWindow;
    Coroutine hideRescued;
    public ScoreMenu scoreMenu;
    public float maxScale = 24f;

    void Start()
    {
        DisableBossCounter();

        pauseMenu.SetActive(false);

        rescuedWindow.SetActive(false);
        scoreMenu.gameObject.SetActive(false);
    }
    
    //Bosscounter
    public void ShowBossCounter()
    {
        bossCounterBlinking = false;
        bossCounter.gameObject.SetActive(true);

        bossCounter.SetLocalScaleX(0);
        // A full bar is maxScale wide, a percentage of 1 in AdjustBossCounter.
        bossCounter.DOScaleX(maxScale, 1.5f).SetEase(Ease.OutCubic);
        // Stop any blink left from a previous boss; the fade below restores full alpha.
        blink.Kill();

        bossCounter.GetComponent<SpriteRenderer>().DOFade(1f, .2f);
    }

    public void DisableBossCounter()
    {
        bossCounterBlinking = false;
        // Collapse the bar and end any blink loop before hiding it.
        bossCounter.SetLocalScaleX(0);
        blink.Kill();

        bossCounter.gameObject.SetActive(false);
    }

    public void AdjustBossCounter(float newPercentage)
    {
        // E.g. 0.5 with maxScale 24 tweens the bar to width 12 in 0.2 seconds.
        bossCounter.DOScaleX(newPercentage * maxScale, .2f);
        // Below 30 percent the blink starts; later calls only rescale the bar.
        if (newPercentage < .3f)
        {
            CheckCounter();
        }
    }

    void CheckCounter()
    {
        if (bossCounterBlinking)
            return;

        bossCounterBlinking = true;
        // Infinite yoyo between the current alpha and 0, 0.6 seconds per half cycle, until Kill in
        // ShowBossCounter or DisableBossCounter.
        blink = bossCounter.GetComponent<SpriteRenderer>().DOFade(0f, .6f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
    }

    //Score
    public void SetScore(float newScore)
    {
        scoreText.text = newScore.ToString();
        PunchText();
    }

    void PunchText()
    {
        // Kill the running punch so rapid scoring restarts it instead of stacking scale tweens.
        scoreTween.Kill();
        // Grows to 1.2 over 0.1 seconds, then BackText returns it to 1 over 0.1 seconds.
        scoreTween = scoreBox.transform.DOScale(1.2f, .1f).OnComplete(BackText);
    }

    void BackText()
    {
        // Stored so that a new PunchText can kill the return tween too.
        scoreTween = scoreBox.transform.DOScale(1f, .1f);
    }

    //Menu
    public void ShowPauseMenu()
    {
        pauseMenu.SetActive(true);
    }

    public void HidePauseMenu()
    {
        pauseMenu.SetActive(false);
    }
    
    public void ShowRescuedWindow()
    {
        rescuedWindow.SetActive(true);

        // The window hides itself 1.5 seconds after the last call.
        if (hideRescued != null)
            StopCoroutine(hideRescued);
        hideRescued = StartCoroutine(HideRescuedWindow(1.5f));
    }

    public IEnumerator HideRescuedWindow(float delay)
    {
        yield return new WaitForSeconds(delay);
        rescuedWindow.SetActive(false);
    }

    public void ShowScoreMenu(int score, int highscore, bool ending)
    {
        // Free and show the mouse so the score menu's buttons can be clicked.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        scoreMenu.gameObject.SetActive(true);
        // The endless flag comes from LevelManager, and the score menu doubles the shown score
        // when it is set.
        StartCoroutine(scoreMenu.DoScoreScreen(score, highscore, LevelManager.instance.endless, ending));
    }

    public void HideAll()
    {
        // Hides the three windows; the boss bar is left as it is.
        pauseMenu.SetActive(false);
        rescuedWindow.SetActive(false);
        scoreMenu.gameObject.SetActive(false);
    }
}
