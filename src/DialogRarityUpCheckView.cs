/*
 * Final rarity-up confirmation with a title, two message lines and Yes/No callbacks. The second
 * line is written straight into its own Message2 text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レアリティアップ最終確認ダイアログ
/// </summary>
public class DialogRarityUpCheckView : DialogViewBase
{
    /// <summary>
    /// 2つ目のメッセージ
    /// </summary>
    [SerializeField]
    private Text Message2;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    public void Init(string title, string message1, string message2, System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        this.SetTitle(title);
        this.SetMessage(message1);
        this.Message2.text = message2;
        this.PressYesCallback = callbackOnClickYes;
        this.PressNoCallback = callbackOnClickNo;
    }
}
