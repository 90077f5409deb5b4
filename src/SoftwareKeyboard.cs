/*
 * Wraps Unity's TouchScreenKeyboard behind static methods that share one keyboard reference in a
 * static field. Start opens a keyboard, IsEnd is polled until input finishes, and then GetResult
 * and GetText read the outcome. The reference is kept after the keyboard closes, so the result and
 * text stay readable until the next successful Start replaces it.
 */
using UnityEngine;


//==============================================================================
/// <summary>
/// ソフトウェアキーボードのヘルパークラス
/// </summary>
//==============================================================================
public class SoftwareKeyboard : MonoBehaviour
{
    // 定義
    /// <summary> ソフトウェアキーボードの動作結果 </summary>
    public enum Result
    {
        None,       // 結果なし、未操作など
        Done,       // 入力した
        Cancel,     // キャンセルした
    };



    // 変数
    /// <summary> ソフトウェアキーボード </summary>
    private static TouchScreenKeyboard CurrentTouchScreenKeyboard = null;



    // 関数
    //--------------------------------------------------------------------------
    /// <summary>
    /// ソフトウェアキーボードを起動します
    /// </summary>
    /// <param name="initText">初期表示文字列</param>
    /// <param name="type">キーボード種別</param>
    //--------------------------------------------------------------------------
    public static void Start( string initText, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default )
    {
        // ソフトウェアキーボードが対応していない場合
        if( !TouchScreenKeyboard.isSupported ) {
            // Returns without touching the stored reference, so later queries still report the
            // previous keyboard.
            return;
        }

        // すでに起動している場合
        if( TouchScreenKeyboard.visible ) {
            // While any keyboard is visible, no new one opens and the earlier reference is kept.
            return;
        }

        // Replaces the reference. From here on, the queries report the new keyboard only.
        CurrentTouchScreenKeyboard = TouchScreenKeyboard.Open( initText, type);
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ソフトウェアキーボードが終了しているか
    /// </summary>
    //--------------------------------------------------------------------------
    public static bool IsEnd()
    {
        // A keyboard that was never opened counts as ended, so a polling loop does not wait
        // forever.
        if ( null == CurrentTouchScreenKeyboard ) {
            return true;
        }

        // Ended by either confirming or cancelling. Which of the two is reported by GetResult.
        if ( CurrentTouchScreenKeyboard.done || CurrentTouchScreenKeyboard.wasCanceled ) {
            return true;
        }

        return false;
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ソフトウェアキーボードの動作結果を取得します
    /// </summary>
    //--------------------------------------------------------------------------
    public static Result GetResult()
    {
        if ( null == CurrentTouchScreenKeyboard ) {
            return Result.None;
        }

        // Done is checked first, so it wins if both flags are set.
        if ( CurrentTouchScreenKeyboard.done ) {
            return Result.Done;
        }

        if ( CurrentTouchScreenKeyboard.wasCanceled ) {
            return Result.Cancel;
        }

        // Reaching this point means the keyboard is still open. Call GetResult only after IsEnd
        // returns true.
        Debug.LogWarning( "Warning : SoftwareKeyboard.GetResult()" );

        return Result.None;
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ソフトウェアキーボードで入力した文字列を取得します
    /// </summary>
    //--------------------------------------------------------------------------
    public static string GetText()
    {
        if ( null == CurrentTouchScreenKeyboard ) {
            // Returns empty rather than null when no keyboard has been opened.
            return string.Empty;
        }

        // Returns the current text even if the keyboard is still open or was cancelled. Check
        // GetResult to tell the cases apart.
        return CurrentTouchScreenKeyboard.text;
    }



}
