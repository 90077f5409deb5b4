/*
 * Drives one home-screen character's tap reactions together with its instrument. Init binds the
 * character's Animator, the instrument's Animator (which may be absent), the instrument category
 * and the voice cue. StartTapAction plays sounds, fires the "Action" trigger and the "Play" flag,
 * then locks further taps until a coroutine sees the character back in the play01 state for that
 * category. StartAction plays a named reaction without that lock.
 */
using UnityEngine;
using System.Collections;

public class HomeYoukaiAnimController : MonoBehaviour {

    private GameObject Instrument;
    public int CharaIndex;
    public Animator AnimController;
    public Animator AnimControllerInstrument;

    /// <summary>
    /// Indexes both cue name arrays, so values 0 to 7 are valid; anything else throws when a tap
    /// reads the arrays.
    /// </summary>
    private int CurrentInstrumentCategory;
    //楽器のキューネームが２種類必要.
    private string[] InstrumentAnimeCueNameList1 = new string[]{
                                                                        string.Empty,
                                                                        "guitar_play01",
                                                                        "drum_play01",
                                                                        "keyboard_play01",
                                                                        "saxophone_play01",
                                                                        "djset_play01",
                                                                        "accordion_play01",
                                                                        "bass_play01"
                                                                        };
    /// <summary>
    /// Second-stage state names for the same categories; while the animator is in one of them, taps
    /// are refused and WaitAnimationEnd keeps waiting.
    /// </summary>
    private string[] InstrumentAnimeCueNameList2 = new string[]{
                                                                        string.Empty,
                                                                        "guitar_play02",
                                                                        "drum_play02",
                                                                        "keyboard_play02",
                                                                        "saxophone_play02",
                                                                        "djset_play02",
                                                                        "accordion_play02",
                                                                        "bass_play02"
        };

    /// <summary>
    /// Cleared when a tap starts an action and set again by TapFlagCountDown; Init also resets it.
    /// </summary>
    internal bool IsCanTap = true;
    private readonly float ResetTapWaitTime = 1.5f;

    private string VoiceFileKeywordCueName = string.Empty;

    public void Init(int index, int instrumentCategory, GameObject instrument, string fileKeyword)
    {
        IsCanTap = true;

        CharaIndex = index;
        CurrentInstrumentCategory = instrumentCategory;
        Instrument = instrument;
        AnimController = GetComponent<Animator>();
        // Throws if instrument is null; an instrument without an Animator leaves
        // AnimControllerInstrument null, which the tap methods check.
        AnimControllerInstrument = Instrument.GetComponent<Animator>();
        VoiceFileKeywordCueName = fileKeyword;
    }
    public void StartTapAction()
    {
        if (!IsCanTap)
        {
            return;
        }

        AnimatorStateInfo nowState = AnimController.GetCurrentAnimatorStateInfo(0);
        var animCueName = InstrumentAnimeCueNameList2 [CurrentInstrumentCategory];
        // A tap is taken only when the character isn't already in its category's play02 state; for
        // example, category 1 blocks while the character is in guitar_play02.
        if (nowState.IsName(animCueName) == false)
        {
            // Locks taps at once so repeated touches during the action don't restart it.
            IsCanTap = false;
            //SE再生
            Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.HomeYoukaiTap));
            //キャラボイスの再生
            Singleton<SoundManager>.Instance.PlaySeBySimple(VoiceFileKeywordCueName);
            AnimController.SetTrigger("Action");
            if (AnimControllerInstrument != null)
            {
                AnimControllerInstrument.SetTrigger("Action");
            }
            AnimController.SetBool("Play", true);
            if (AnimControllerInstrument != null)
            {
                AnimControllerInstrument.SetBool("Play", true);
            }
            StartCoroutine(TapFlagCountDown());
        }
    }
    //各メッセンジャーに対応するアニメーション再生用.
    public void StartAction(string cueName)
    {
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.HomeYoukaiTap));
        // The name is set as a bool on the character but fired as a trigger on the instrument, so
        // each animator needs a parameter of that name and type; IsCanTap is not checked here.
        AnimController.SetBool(cueName, true);
        if (AnimControllerInstrument != null)
        {
            AnimControllerInstrument.SetTrigger(cueName);
        }
    }

    private IEnumerator TapFlagCountDown()
    {
        var animCueName1 = InstrumentAnimeCueNameList1[CurrentInstrumentCategory];
        var animCueName2 = InstrumentAnimeCueNameList2 [CurrentInstrumentCategory];
        yield return StartCoroutine(WaitAnimationEnd(animCueName1, animCueName2));
        IsCanTap = true;
        yield break;
    }

    /// <summary>
    /// Polls layer 0 once per frame (yield return 0 waits a frame) until it reports the play01
    /// state; if that state is never reached, the loop keeps waiting and taps stay locked.
    /// </summary>
    private IEnumerator WaitAnimationEnd(string animCueName1, string animCueName2)
    {
        bool finish = false;
        while (finish == false)
        {
            AnimatorStateInfo nowState = AnimController.GetCurrentAnimatorStateInfo(0);
            if ((nowState.IsName(animCueName1) == true) && (nowState.IsName(animCueName2) == false))
            {
                finish = true;
            }
            else
            {
                yield return 0;
            }
        }
        yield break;
    }
}
