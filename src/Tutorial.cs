/*
 * Slide viewer that shows one slide at a time. It hides the next button on the last slide and the
 * previous button on the first.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int curSlide = 0;
    public GameObject[] slides;
    public GameObject nextButton;
    public GameObject previousButton;

    public void Next()
    {
        slides[curSlide].SetActive(false);
        // Clamped at the last slide; pressing next there hides and then reshows the same slide.
        if (curSlide < slides.Length - 1)
            curSlide++;

        slides[curSlide].SetActive(true);
        CheckButtons();
    }

    public void Previous()
    {
        slides[curSlide].SetActive(false);
        if (curSlide > 0)
            curSlide--;

        slides[curSlide].SetActive(true);
        CheckButtons();
    }

    public void CheckButtons()
    {
        nextButton.SetActive(true);
        previousButton.SetActive(true);
        if (curSlide == slides.Length - 1)//last
        {
            nextButton.SetActive(false);
        }
        else if (curSlide == 0)//first
        {
            previousButton.SetActive(false);
        }
    }
}
