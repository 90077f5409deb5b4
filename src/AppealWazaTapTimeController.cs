/*
 * Fills a gauge over 4.25 seconds from each activation while sliding a note image across it and
 * shifting the gauge colour. Activation resets the timer, the note position and the colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppealWazaTapTimeController : ControllerBase
{
    [SerializeField]
    private Image Gauge;

    [SerializeField]
    private Image Note;

    private float gaugeTime;

    private readonly float AppealWazaTime = 4.25f;

    private readonly float NoteInitPosX = -135f;

    internal void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        if (isActive)
        {
            gaugeTime = 0f;
            SetPosX(Note.gameObject, NoteInitPosX);
            SetImageColor(Gauge, 1f, 1f ,1f);
        }
    }

    private void Update()
    {
        if (gameObject.activeSelf)
        {
            gaugeTime += Time.deltaTime;

            if (gaugeTime > AppealWazaTime)
            {
                gaugeTime = AppealWazaTime;
            }

            float gaugeRatio = gaugeTime / AppealWazaTime;

            SetImageFillAmount(Gauge, gaugeRatio);
            // Example: at 2.125 s the ratio is 0.5, so the note sits at -135 + 140.5 = 5.5, and it
            // ends at 146.
            SetPosX(Note.gameObject, NoteInitPosX + 281f * gaugeRatio);
            SetImageColor(Gauge, 1f, 1f - gaugeRatio, 1f);
        }
    }
}
