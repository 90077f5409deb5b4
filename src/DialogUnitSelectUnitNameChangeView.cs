/*
 * Drives a dialog for renaming a unit. Init fills the labels, stores the yes/no callbacks and
 * loads one localized message per ErrorCode into an array. OnInputEnd strips illegal symbols from
 * the field and turns the text black once it differs from the generated default name. OnClickYes
 * runs CheckNGWord on the field text and either passes the text to the yes callback or shows the
 * matching warning. Init must run before the other handlers, since they read the callbacks,
 * messages and BaseUnitName that it sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogUnitSelectUnitNameChangeView : DialogViewBase
{
	#region SerializeField
	[SerializeField]  // ユニット名
	InputField UnitNameInputField;
	[SerializeField]  // 主な説明
	Text InformationLabelText;
	[SerializeField]  // 注意
	Text AttentionText;
	[SerializeField]  // 警告
	Text WarningText;
	[SerializeField]
	DialogBase Dialog;
	[SerializeField]
	Button BackButton;
	#endregion

	/// <summary>
	/// Generated default name, built from the UNIT_INITIAL_NAME_TEXT template and the unit number
	/// rather than from the name passed to Init; compared with the field text to decide the text
	/// colour.
	/// </summary>
	private string BaseUnitName;
	System.Action<string> CallbackOnClickYes = null;
	System.Action CallbackOnClickNo = null;

	/// <summary>
	/// One message per ErrorCode, indexed by the enum value and sized by ErrorCode.Max, so a code
	/// added before Max also grows the array.
	/// </summary>
	private string[] AttetionMessges = new string[(int)ErrorCode.Max];

	// Init
	public void Init(string baseUnitName, int unitNo, System.Action<string> callbackOnClickYes, System.Action callbackOnClickNo)
	{
		SetTitle(TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_TITLE"));
		BaseUnitName = string.Format(TextDatabase.Get("UNIT_INITIAL_NAME_TEXT"), unitNo.ToString());
		UnitNameInputField.text = baseUnitName;
		UnitNameInputField.ActivateInputField();

		CallbackOnClickYes = callbackOnClickYes;
		CallbackOnClickNo = callbackOnClickNo;

		InformationLabelText.text = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_INFORMATION_LABEL");
		AttetionMessges[(int)ErrorCode.None] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_INFORMATION_NAMECHANGE_LABEL");
		AttetionMessges[(int)ErrorCode.NgWord] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_WARNING_NO_USE_UNIT");
		AttetionMessges[(int)ErrorCode.Space] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_WARNING_FIND_SPACE");
		AttetionMessges[(int)ErrorCode.Surrogate] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_WARNING_FIND_PICTOGRAPH");
		AttetionMessges[(int)ErrorCode.RichTextTag] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_WARNING_FIND_SPECIAL_SYMBOL");
		AttetionMessges[(int)ErrorCode.IsEmpty] = TextDatabase.Get("UNITSELECT_NAMECHANGEDIALOG_WARNING_IS_EMPTY");

		// While the field still shows the generated default name, the prefab text colour is left
		// in place.
		if (!IsDefaultName())
		{
			UnitNameInputField.textComponent.color = Color.black;
		}
	}

	public string GetInputText()
	{
		return UnitNameInputField.text;
	}

	public void OnInputEnd()
	{
		// 不正な記号の削除
		NgWordDatabase.StringInformation information = NgWordDatabase.TrimingIllegalSymbol(UnitNameInputField.text);
		UnitNameInputField.text = information.ConvertString;

		// IsBlackColor is true when the text is not black yet; with the default-name check, the
		// colour switches to black only after the name has been edited.
		bool IsBlackColor = UnitNameInputField.textComponent.color != Color.black;
		if (IsBlackColor && !IsDefaultName())
		{
			UnitNameInputField.textComponent.color = Color.black;
		}
	}


	public void OnClickYes()
	{
		// NGワードにかかっていれば表示変更
		string InputString = UnitNameInputField.text;

		// 入力文字が使用可能かを調べる
		ErrorCode Errcode = CheckNGWord(InputString);

		if (Errcode == ErrorCode.None)
		{
			// 使用可能文字の場合
			if (CallbackOnClickYes != null)
			{
				CallbackOnClickYes(InputString);
			}
		}
		else
		{
			WarningText.text = AttetionMessges[(int)Errcode];
		}

		// Both labels toggle on every press: a valid name shows the attention text, and any error
		// hides it and shows the warning.
		AttentionText.gameObject.SetActive(Errcode == ErrorCode.None);
		WarningText.gameObject.SetActive(Errcode != ErrorCode.None);
	}

	public void OnClickNo()
	{
		if (CallbackOnClickNo != null)
		{
			CallbackOnClickNo();
		}
	}

	enum ErrorCode
	{
		None = 0,	// エラーなし
		NgWord,		// NGワード
		Space,		// 空白
		Surrogate,		// サロゲート
		RichTextTag,		// リッチテキストタグ
		IsEmpty,	// 入力なし
		Max,
	}

	/// <summary>
	/// Checks run in a fixed order and the first match is returned, so a name with both a space and
	/// an NG word reports NgWord; null or empty returns IsEmpty before any database call.
	/// </summary>
	ErrorCode CheckNGWord(string source)
	{
		// 入力がない
		if (string.IsNullOrEmpty(source)) { return ErrorCode.IsEmpty; }

		// NGワードにかかっている
		if (NgWordDatabase.FindNgWord(source)) { return ErrorCode.NgWord; }

		// 空白が入っている
		if (NgWordDatabase.TrimmingSpace(source).IsChange) { return ErrorCode.Space; }

		// サロゲートが入っている
		if (NgWordDatabase.TrimmingSurrogateString(source).IsChange) { return ErrorCode.Surrogate; }

		// リッチテキストタグが入っている
		if (NgWordDatabase.FindRichTextTag(source).IsChange) { return ErrorCode.RichTextTag; }

		return ErrorCode.None;
	}

	bool IsDefaultName()
	{
		return UnitNameInputField.text == BaseUnitName;
	}

	void Update()
	{
		// The back key taps BackButton, and so runs the same path as clicking Back, only while
		// Dialog.IsBlocksRaycasts() is true.
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}
}
