/*
 * Handles nickname entry. OnEdit keeps a corrected copy of the typed text. OnInputEnd writes that
 * copy back into the field and enables the OK button, or greys it out when the text is empty.
 * OnClick passes the field's text to PressOkCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogInputNickName : DialogViewBase
{
	private static readonly string NoEditText = "ここに入力";
	private static readonly Color GrayColor = new Color(0.6627451f, 0.6627451f, 0.6627451f);

	[SerializeField]
	private CustomInputField InputBoxText;
	[SerializeField]
	private Button OkButton;
	[SerializeField]
	private Image OkButtonTextImage;

	private string TempInputText;
	private bool IsEdit;

	internal Action<string> PressOkCallback;

	// 入力された文字の取得用
	private string CurrentText = string.Empty;

	#region Public

	/// <summary>
	/// Init must run before OnClick, because OnClick calls PressOkCallback without a null check.
	/// The click sound starts disabled and TempInputText starts as the field's current text.
	/// </summary>
	public void Init(Action<string> callbackOnClickYes) {
		PressOkCallback = callbackOnClickYes;
		OkButton.transform.GetComponent<UIButtonClickSound>().enabled = false;

		TempInputText = InputBoxText.text;
		IsEdit = false;
	}

	public void OnClick() {
		PressOkCallback(InputBoxText.text);
	}

	/// <summary>
	/// If OnEdit never ran, this restores the text that Init stored.
	/// </summary>
	public void OnInputEnd() {
		InputBoxText.text = TempInputText;
		if (InputBoxText.text.Length > 0)
		{
			OkButton.interactable = true;
			OkButton.transform.GetComponent<UIButtonClickMotion>().enabled = true;
			OkButton.transform.GetComponent<UIButtonClickSound>().enabled = true;
			OkButtonTextImage.color = Color.white;
		}
		else
		{
			OkButton.interactable = false;
			OkButton.transform.GetComponent<UIButtonClickMotion>().enabled = false;
			OkButton.transform.GetComponent<UIButtonClickSound>().enabled = false;
			OkButtonTextImage.color = Color.gray;
		}
	}

	public void OnEdit() {
		TempInputText = RegexUtil.GetCorrectionNickName(InputBoxText.text);
	}

	#endregion
}
