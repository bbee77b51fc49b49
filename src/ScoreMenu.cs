/*
 * Runs the end-of-run score screen as a coroutine started by IngameGUI. It clears the texts, then
 * slides in the score, then the highscore, with short pauses between. On the ending screen it also
 * slides in the finished text. The restart button appears only when the run did not end with the
 * ending. In endless mode the shown score is doubled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScoreMenu : MonoBehaviour
{
    public TextMesh scoreText;
    public TextMesh scoreDescrText;
    public TextMesh highscoreText;
    bool isEndless;
    public GameObject RestartButton;
    public GameObject FinishedText;

    float maxProgressbar = 12.22f;

    public IEnumerator DoScoreScreen(int score, int highscore, bool endless, bool ending)
    {
        FinishedText.SetActive(false);
        RestartButton.SetActive(false);
        if (!ending)
        {
            RestartButton.SetActive(true);
        }

        isEndless = endless;

        highscoreText.text = string.Empty;
        scoreText.text = string.Empty;

        // Multiplying by Time.timeScale keeps the real pause near 0.25 seconds; e.g. at timeScale
        // 0.5, a 0.125 s scaled wait lasts 0.25 s.
        yield return new WaitForSeconds(.25f * Time.timeScale);

        DoScore(score);

        yield return new WaitForSeconds(.25f * Time.timeScale);

        DoHighscore(highscore, score);

        yield return new WaitForSeconds(.35f * Time.timeScale);

        if (ending)
        {
            FinishedText.SetActive(true);
            FinishedText.transform.DOMoveY(-.5f, .25f).From(true).SetEase(Ease.OutBack).SetRelative(true);
        }
    }

    void DoScore(int score)
    {
        if(isEndless){
            scoreDescrText.text = "Score(x2)";
            // Doubles only the local copy; DoHighscore still gets the undoubled score.
            score *= 2;
        }

        // From(true) with SetRelative starts the text 0.5 below its place and eases it up with an
        // overshoot.
        scoreText.gameObject.transform.DOMoveY(-.5f, .25f).From(true).SetEase(Ease.OutBack).SetRelative(true);
        if(isEndless){
            scoreText.text = "    " + score.ToString();
        }else{
            scoreText.text = score.ToString();
        }

    }

    void DoHighscore(int highscore, int score){
        highscoreText.gameObject.transform.DOMoveY(-.5f, .25f).From(true).SetEase(Ease.OutBack).SetRelative(true);
        // Shows the larger of the two values, so a new record appears as the highscore at once.
        if (score > highscore)
        {
            highscoreText.text = score.ToString();
        }
        else
        {
            highscoreText.text = highscore.ToString();
        }
    }
}
