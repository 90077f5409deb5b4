/*
 * Holds the option dialog's UI references and turns values into sprites and visibility. Numbers
 * are drawn as one digit sprite per Image, graphic mode toggles two buttons, and the timing view
 * shows digits, a sign image and the disabled state of plus and minus. The controller sets the
 * slider through SetTimingSlider and flips button states through PlusButtonEnabled and
 * MinusButtonEnabled. Text input opens the software keyboard and waits until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionDialogView : MonoBehaviour {
    [SerializeField]
    private GameObject FullModeButton;

    [SerializeField]
    private GameObject LightweightModeButton;

    [SerializeField]
    private Image[] PayYMoneyCounters = null;
    
    [SerializeField]
    private Image[] FreeYMoneyCounters = null;

    [SerializeField]
    private Image[] TimingCounters = null;

    [SerializeField]
    private Sprite[] CounterSprites = null;

    [SerializeField]
    private GameObject PlusImage = null;

    [SerializeField]
    private GameObject MinusImage = null;

    [SerializeField]
    public Slider TimingSlider = null;

    [SerializeField]
    public GameObject PlusButton = null;

    [SerializeField]
    public GameObject MinusButton = null;

    [SerializeField]
    public GameObject ButtonGrayOut = null;

    [SerializeField]
    public Text InputText = null;

    [SerializeField]
    public Transform MelmeZoButtonParent = null;

    [SerializeField] Level5IDButton Level5IDButtonPrefab = null;

    [SerializeField] GameObject OptionDialogFieldObject;

    public GameObject FieldObject{
        get {return OptionDialogFieldObject;}
    }

    private string CurrentText = string.Empty;

    /// <summary>
    /// Each call adds another button under MelmeZoButtonParent. It does nothing when no prefab is
    /// assigned.
    /// </summary>
    public void UpdateLevel5IDButton() {
        if(Level5IDButtonPrefab != null) {
            var newLevel5IdButton = Instantiate(Level5IDButtonPrefab);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            newLevel5IdButton.transform.SetParent(MelmeZoButtonParent, false);
            newLevel5IdButton.SetButtonState(false);
        }
    }

    public void UpdateGraphicMode(bool isFullMode)
    {
        // Exactly one of the two buttons is active at a time.
        FullModeButton.SetActive(isFullMode);
        LightweightModeButton.SetActive(!isFullMode);
    }

    public void UpdateYMoney()
    {
        string text;

        // Digits fill the counters starting from the least significant: 305 puts 5 in counter 0, 0
        // in counter 1 and 3 in counter 2, then hides the rest. CounterSprites is indexed by
        // digit, and there must be at least as many counters as digits.
        text = Singleton<UserDataManager>.Instance.GetPayYMoney().ToString();
        int counter = text.Length;
        for (int i = 0; i < counter; i++)
        {
            PayYMoneyCounters[i].sprite = CounterSprites[int.Parse(text[counter - 1 - i].ToString())];
            PayYMoneyCounters[i].gameObject.SetActive(true);
        }

        for (int i = counter; i < PayYMoneyCounters.Length; i++)
        {
            PayYMoneyCounters[i].gameObject.SetActive(false);
        }

        // Free currency uses the same layout with its own counters.
        text = Singleton<UserDataManager>.Instance.GetFreeYMoney().ToString();
        counter = text.Length;
        for (int i = 0; i < counter; i++)
        {
            FreeYMoneyCounters[i].sprite = CounterSprites[int.Parse(text[counter - 1 - i].ToString())];
            FreeYMoneyCounters[i].gameObject.SetActive(true);
        }

        for (int i = counter; i < FreeYMoneyCounters.Length; i++)
        {
            FreeYMoneyCounters[i].gameObject.SetActive(false);
        }
    }

    public void SetTimingSlider(int current , int max , int min)
    {
        // UpdateTimingSlider is then called directly to refresh the digits, the sign image and the
        // button states.
        TimingSlider.value = current;
        TimingSlider.maxValue = max;
        TimingSlider.minValue = min;
        UpdateTimingSlider();
    }

    public void UpdateTimingSlider()
    {
        string text;
        text = TimingSlider.value.ToString();
        int counter = text.Length;
        for (int i = 0; i < counter; i++)
        {
            // A minus sign is skipped and shortens counter, so -5 puts 5 in counter 0 and hides
            // everything from counter 1 on; MinusImage shows the sign instead.
            if(text[counter - 1 - i].ToString() != "-") {
                TimingCounters[i].sprite = CounterSprites[int.Parse(text[counter - 1 - i].ToString())];
                TimingCounters[i].gameObject.SetActive(true);
            }else {
                counter--;
            }
        }

        for (int i = counter; i < TimingCounters.Length; i++) {
            TimingCounters[i].gameObject.SetActive(false);
        }

        // PlusImage shows for positive values, MinusImage for negative ones, and neither for zero.
        if (TimingSlider.value > 0) {
            PlusImage.SetActive(true);
            MinusImage.SetActive(false);
        }
        else if(TimingSlider.value < 0) {
            PlusImage.SetActive(false);
            MinusImage.SetActive(true);
        }
        else {
            PlusImage.SetActive(false);
            MinusImage.SetActive(false);
        }

        PlusButtonEnabled(!(TimingSlider.value == TimingSlider.maxValue));
        MinusButtonEnabled(!(TimingSlider.value == TimingSlider.minValue));
    }

    public void PlusButtonEnabled(bool enabled)
    {
        // The object is active when the button is disabled, so it works as a cover over the
        // button.
        PlusButton.SetActive(!enabled);
    }

    public void MinusButtonEnabled(bool enabled)
    {
        MinusButton.SetActive(!enabled);
    }

    public void OnEndEdit()
    {
        string placeHolder = "ここに入力";
        // A non-empty entry that differs from the placeholder text removes the gray-out and turns
        // the text black.
        if(InputText.text.Length > 0 && placeHolder != InputText.text) {
            ButtonGrayOut.SetActive(false);
            InputText.color = Color.black;
        }
    }

    public void OnEdit(string input)
    {
        StartCoroutine(CoEdit());
    }

    /// <summary>
    /// Starts the software keyboard with CurrentText, then waits one frame at a time until it
    /// reports that it has ended.
    /// </summary>
    private IEnumerator CoEdit()
    {
        // ソフトウェアキーボードの起動
        SoftwareKeyboard.Start(CurrentText, TouchScreenKeyboardType.Default);

        // キーボード操作が終わるまでウェイト
        while (SoftwareKeyboard.IsEnd() == false)
        {
            yield return true;
        }
    }

}
