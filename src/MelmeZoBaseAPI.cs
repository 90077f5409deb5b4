/*
 * Base for MelmeZo API calls. Post is a coroutine that sends a UTF-8 body, polls the request each
 * frame against a three-second limit and reports the outcome at most once through a
 * MelmeZoBaseResponseParameter. Subclasses run it with StartCoroutine and can reparse the raw body
 * that a successful result carries in message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// MELMEZO API 基底クラス
/// </summary>
public class MelmeZoBaseAPI
{
	private readonly float TimeOutLimitSeconds = 3f;

	/// <summary>
	/// API呼び出し
	/// </summary>
	/// <param name="callbackResponse"></param>
	public virtual void CallAPI(Action<bool, int> callbackResponse)
	{
	}

	/// <summary>
	/// Post処理
	/// </summary>
	/// <param name="url"></param>
	/// <param name="serializedJsonData"></param>
	/// <param name="callbackResponse"></param>
	/// <returns></returns>
	public IEnumerator Post(string url, string serializedJsonData, Action<MelmeZoBaseResponseParameter> callbackResponse)
	{
		byte[] postData = Encoding.UTF8.GetBytes(serializedJsonData);

		Debug.Log("start : " + url);

		using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
		{
			request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			request.uploadHandler = new UploadHandlerRaw(postData);
			request.downloadHandler = new DownloadHandlerBuffer();

			request.Send();

			bool isTimeOut = false;
			// Counted down by Time.deltaTime once per frame, so at 60 frames per second the
			// request gets about 180 frames.
			float timeout = TimeOutLimitSeconds;
			while (request.isDone == false)
			{
				timeout -= Time.deltaTime;
				if (timeout <= 0)
				{
					isTimeOut = true;
					request.Abort(); // 中断
					break;
				}
				yield return null;
			}
			if (request.isError)
			{
				if (callbackResponse != null)
				{
					// Network errors are reported as -1000 and timeouts as -1001, both with result
					// false, so callers can tell them apart from server answers.
					callbackResponse(new MelmeZoBaseResponseParameter(false, -1000));
				}
			}
			else if (isTimeOut)
			{
				Debug.Log("timeout");
				if (callbackResponse != null)
				{
					callbackResponse(new MelmeZoBaseResponseParameter(false, -1001));
				}
			}
			else
			{
				MelmeZoBaseResponseParameter response = UnityEngine.JsonUtility.FromJson<MelmeZoBaseResponseParameter>(request.downloadHandler.text);

				Debug.Log("result : " + response.result);

				if(response.result == false)
				{
					Debug.Log("code : " + response.code);
					Debug.Log("message : " + response.message);
				}
				else 
				{
					// On success, message is replaced by the whole response body so a subclass can
					// deserialize it into its own response type.
					response.message = request.downloadHandler.text;
				}

				if (callbackResponse != null)
				{
					callbackResponse(response);
				}
			}
		}
	}
}
