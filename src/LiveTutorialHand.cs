/*
 * Moves a tutorial hand in local space and animates it. Play runs a coroutine that enables the
 * animator and plays the HandType + "_start" state. Only for a positive waitTime does it then
 * count down frame time and play HandType + "_end", so with the default of 0 the end state never
 * plays.
 */
using UnityEngine;
using System.Collections;

public class LiveTutorialHand : MonoBehaviour
{
    [SerializeField]
    Animator HandAnimator;

    [SerializeField]
    string HandType;

    protected string StartAnimationSuffix = "_start";
    protected string EndAnimationSuffix = "_end";

    public void SetPosition(float x, float y)
    {
        this.transform.localPosition = new Vector3(x, y, 0);
    }

    public void Play(float waitTime = 0f)
    {
        this.StartCoroutine(CoPlay(waitTime));
    }

    IEnumerator CoPlay(float waitTime)
    {
        this.HandAnimator.enabled = true;
        this.HandAnimator.Play(string.Format("{0}{1}", HandType, StartAnimationSuffix));
        if (waitTime > 0)
        {
            while (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
                yield return null;
            }
            this.HandAnimator.Play(string.Format("{0}{1}", HandType, EndAnimationSuffix));
        }
    }
}
