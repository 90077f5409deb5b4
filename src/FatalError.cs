/*
 * Shows a fatal-error dialog whose confirmation quits the application. Debug builds show the given
 * message plus any inner exception's stack trace, and other builds show only the error code.
 * ReportBreak pairs the dialog with an endless enumerator that the caller can yield on.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public static class FatalError
{
    public static void Report(GameErrorCode errorCode, string debugMessage)
    {
        Report(errorCode, debugMessage, null);
    }

    /// <summary>
    /// Shows the dialog at once. Yielding the returned enumerator halts the calling coroutine until
    /// the app quits.
    /// </summary>
    public static IEnumerator ReportBreak(GameErrorCode errorCode, string debugMessage)
    {
        Report(errorCode, debugMessage, null);
        return WaitForever();
    }

    private static IEnumerator WaitForever()
    {
        // Yields null every frame with no exit condition, so the enumerator never completes.
        while (true)
        {
            yield return null;
        }
    }

    public static void Report(GameErrorCode errorCode, string debugMessage, Exception innerException)
    {
        if (Debug.isDebugBuild)
        {
            var builder = new StringBuilder();
            builder.Append(debugMessage);
            if (innerException != null)
            {
                builder.Append("\n");
                builder.Append(innerException.StackTrace);
            }

            debugMessage = builder.ToString();
        }
        else
        {
            // Outside debug builds the passed message and exception are dropped, so players see
            // only the code.
            debugMessage = "ErrorCode : " + errorCode;
        }

        // ダイアログを表示
        // OKしたら終了
        DialogController.StartDialog(debugMessage,
            () => { Application.Quit(); }, true, false);
    }
}
