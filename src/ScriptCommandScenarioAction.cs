/*
 * Converts one scenario script line, given as a key/value dictionary, into a typed scenario
 * command whose fields and properties are read afterwards. Parse takes the required actionName,
 * maps it to a ScenarioType with Enum.Parse, and switches on it so that each command reads only
 * its own keys. Most of those keys are optional and have fallbacks, such as 0.1 seconds for fades
 * and 1 second for waits. The private helpers turn literal backslash-n pairs into newlines,
 * resolve an item id either directly or through the item icon table, and build an offset vector
 * with z at zero from x and y. RepalceUserNickName is a separate call that substitutes the
 * player's nickname and honorific into whatever SerifText Parse left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ScriptCommandScenarioAction : ScriptCommandAction
{
	/// <summary>
	/// Set only by SN_IMG_BG_SET, and only when the image key is present.
	/// </summary>
	public string BgImageName;

	/// <summary>
	/// Filled through GetItemID by SN_IMG_ITEM_SHOW and SN_ITEM_GET.
	/// </summary>
	public int ItemId;

	public int ScenarioId;

	/// <summary>
	/// Two slots. Index 0 holds the center or left character and index 1 the right one, as filled
	/// by SN_IMG_CH_SET.
	/// </summary>
	public string[] SerifCharaNames = new string[2];

	/// <summary>
	/// Same indexing as SerifCharaNames: index 0 is the center or left face and index 1 the right
	/// face, filled by SN_IMG_CH_SHOW.
	/// </summary>
	public int[] CharacterFace = new int[2];

	public ScriptCommandConst.ScenarioType Type {
		get;
		private set;
	}

	public float FadeTime {
		get;
		private set;
	}

	public float WaitTime {
		get;
		private set;
	}

	public string SerifText {
		get;
		private set;
	}

	public string YoukaiName {
		get;
		private set;
	}

	public string TutorialType {
		get;
		private set;
	}

	public string SceneName {
		get;
		private set;
	}

	public string SeName {
		get;
		private set;
	}

	public string BgmCueName {
		get;
		private set;
	}

	public string ImageDescriptionImagePath {
		get;
		private set;
	}

	public string ImageDescriptionString {
		get;
		private set;
	}

	public string ImageDescriptionFacial {
		get;
		private set;
	}

	public string ImageDescriptionSe {
		get;
		private set;
	}

	public string TutorialMaskType {
		get;
		private set;
	}

	public string TutorialMaskNotifyButtonName {
		get;
		private set;
	}

	public int LiveTutorialMode {
		get;
		private set;
	}

	public Vector3 WindowOffset {
		get;
		private set;
	}

	public Vector3 CharaOffset {
		get;
		private set;
	}

	public Vector3 ImageOffset {
		get;
		private set;
	}

	public Vector3 ArrowOffset {
		get;
		private set;
	}

	public float ArrowRotate {
		get;
		private set;
	}
	/// <summary>
	/// Script text stores line breaks as the two characters backslash and n. For example, A\nB in
	/// the script becomes A, a real newline, then B. An empty input returns an empty string.
	/// </summary>
	private string ConvStringToEscape(string msg)
	{
		string result = string.Empty;
		if (msg != string.Empty)
		{
			result = msg.Replace("\\n", "\n");
		}
		return result;
	}
	/// <summary>
	/// The itemid key wins when present. Otherwise the resource key is looked up through
	/// ItemDatabase.GetDataFromItemIcon: a match gives that item's Id, and an unknown resource is
	/// logged and yields 1. With neither key the result stays 0.
	/// </summary>
	private int GetItemID(Dictionary<string, string> dictionary)
	{
		int result = 0;

		{

			string text;

			if (dictionary.TryGetValue("itemid", out text))
			{

				result = int.Parse(text);

			}

			else
			{

				{

					string resource;

					if (dictionary.TryGetValue("resource", out resource))
					{

						MasterData.Item data = ItemDatabase.GetDataFromItemIcon(resource);

						if (data != null)
						{

							result = data.Id();

						}

						else
						{

							Debug.Log(resource + " not found.");

							result = 1;

						}

					}

				}

			}

		}

		return result;
	}
	/// <summary>
	/// Each axis falls back to 0 on its own, so a line with only x=12 gives (12, 0, 0). Values go
	/// through int.Parse, so "1.5" throws FormatException.
	/// </summary>
	private Vector3 GetOffsetPosition(Dictionary<string, string> dictionary)
	{
		string text;
		string text2;
		int num = 0;
		int num2 = 0;
		if (dictionary.TryGetValue("x", out text))
		{
			num = int.Parse(text);
		}
		if (dictionary.TryGetValue("y", out text2))
		{
			num2 = int.Parse(text2);
		}
		return new Vector3((float)num, (float)num2, 0f);
	}
	public override void Parse(Dictionary<string, string> dictionary)
	{
		this.SetActionName(dictionary["actionName"]);
		// Enum.Parse is case-sensitive and throws ArgumentException for an unknown action name.
		this.Type = (ScriptCommandConst.ScenarioType)System.Enum.Parse(typeof(ScriptCommandConst.ScenarioType), this.ActionName);
		switch (Type)
		{
		case ScriptCommandConst.ScenarioType.SN_BG_MASK_SHOW:
		case ScriptCommandConst.ScenarioType.SN_BG_MASK_HIDE:

			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					// InvariantCulture makes "0.5" parse with a dot as the decimal separator
					// whatever the device locale is; without the key the fade lasts 0.1 seconds.
					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_BG_SET:
		{
			// Without an image key, BgImageName keeps whatever value it already had.
			string text;
			if (dictionary.TryGetValue("image", out text))
			{
				this.BgImageName = text;
				break;
			}
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_IMG_BG_SHOW:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_BG_HIDE:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_CH_SET:
		{
			string text;
			// Center takes precedence. Left fills slot 0 only if that slot is null or empty at
			// this point: center=A with left=B gives A, and left=B alone gives B. Right always
			// goes to slot 1 when present.
			if (dictionary.TryGetValue("center", out text))
			{
				this.SerifCharaNames[0] = text;
			}
			if (dictionary.TryGetValue("left", out text) && string.IsNullOrEmpty(this.SerifCharaNames[0]))
			{
				this.SerifCharaNames[0] = text;
			}
			if (dictionary.TryGetValue("right", out text))
			{
				this.SerifCharaNames[1] = text;
			}
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_IMG_CH_SHOW:
			{

				string centerface;

				// A center face of 0, or no centerface key, falls back to leftface. For example,
				// centerface=0 with leftface=3 stores 3.
				if (dictionary.TryGetValue("centerface", out centerface))
				{

					this.CharacterFace[0] = int.Parse(centerface);

				}

				else CharacterFace[0] = 0;

				if (CharacterFace[0] == 0)
				{

					{

						string leftface;

						if (dictionary.TryGetValue("leftface", out leftface))
						{

							CharacterFace[0] = int.Parse(leftface);

						}

						else CharacterFace[0] = 0;

					}

				}

				{

					string rightface;

					if (dictionary.TryGetValue("rightface", out rightface))
					{

						this.CharacterFace[1] = int.Parse(rightface);

					}

					else CharacterFace[1] = 0;

				}

				{

					string fadetime;

					if (dictionary.TryGetValue("fadetime", out fadetime))
					{

						this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

					}

					else this.FadeTime = 0.1f;

				}

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_ITEM_SHOW:

			// Parsing the item first and the fade second keeps the two independent: a missing item
			// key gives 0, and the fade still falls back to 0.1.
			this.ItemId = this.GetItemID(dictionary);

			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_ITEM_GET:
			{

				string scenarioid;

				if (dictionary.TryGetValue("scenarioid", out scenarioid))
				{

					this.ScenarioId = int.Parse(scenarioid);

				}

				else ScenarioId = 0;

			}

			{

				string message;

				if (dictionary.TryGetValue("message", out message))
				{

					this.SerifText = message;

				}

				else SerifText = string.Empty;

			}

			// A missing message has already become an empty string here, which the escape helper
			// returns unchanged.
			this.SerifText = this.ConvStringToEscape(this.SerifText);

			// The item id comes from the same dictionary as the message, through itemid or
			// resource.
			this.ItemId = this.GetItemID(dictionary);

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_CH_HIDE:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_SET:
		{
			string text;
			if (dictionary.TryGetValue("imagepath", out text))
			{
				this.ImageDescriptionImagePath = text;
			}
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_IMG_SHOW:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_HIDE:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_ITEM_HIDE:
			{

				string fadetime;

				if (dictionary.TryGetValue("fadetime", out fadetime))
				{

					this.FadeTime = float.Parse(fadetime, CultureInfo.InvariantCulture);

				}

				else this.FadeTime = 0.1f;

			}

			break;
		case ScriptCommandConst.ScenarioType.SN_WAIT:
			{

				string time;

				if (dictionary.TryGetValue("time", out time))
				{

					// Without a time key the wait defaults to 1 second; with one, the value is
					// read with a dot decimal separator.
					this.WaitTime = float.Parse(time, CultureInfo.InvariantCulture);

				}

				else this.WaitTime = 1f;

			}

			break;
		// All message-window variants share the same two keys. A missing name or serif becomes an
		// empty string, and the serif then has its backslash-n pairs turned into newlines.
		case ScriptCommandConst.ScenarioType.SN_WD_OPEN:
		case ScriptCommandConst.ScenarioType.SN_WD_OPEN_YESNO:
		case ScriptCommandConst.ScenarioType.SN_WD_OPEN_YES:
		case ScriptCommandConst.ScenarioType.SN_WD_OPEN_REVIEW:
		case ScriptCommandConst.ScenarioType.SN_WD_OPEN_TIMING:
		case ScriptCommandConst.ScenarioType.SN_WD_MSG:
		case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN:
		case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_YESNO:
		case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_YES:
		case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_REVIEW:


			{

				string name;

				if (dictionary.TryGetValue("name", out name))
				{

					this.YoukaiName = name;

				}

				else YoukaiName = string.Empty;

			}

			{

				string serif;

				if (dictionary.TryGetValue("serif", out serif))
				{

					this.SerifText = serif;

				}

				else SerifText = string.Empty;

			}

			SerifText = ConvStringToEscape(SerifText);

			break;
		// The three offset commands differ only in which vector receives the x/y offset.
		case ScriptCommandConst.ScenarioType.SN_WD_OFFSET:
			this.WindowOffset = this.GetOffsetPosition(dictionary);
			break;
		case ScriptCommandConst.ScenarioType.SN_CH_OFFSET:
			this.CharaOffset = this.GetOffsetPosition(dictionary);
			break;
		case ScriptCommandConst.ScenarioType.SN_IMG_OFFSET:
			this.ImageOffset = this.GetOffsetPosition(dictionary);
			break;
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_MASK:
		{
			string text;
			if (dictionary.TryGetValue("type", out text))
			{
				this.TutorialType = text;
			}
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_SCENE_CHANGE:
		{
			string sceneName = string.Empty;
			// TryGetValue overwrites the initial empty string with null on a miss, and in that
			// case SceneName is left untouched.
			if (dictionary.TryGetValue("scene", out sceneName))
			{
				this.SceneName = sceneName;
			}
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_SE_PLAY:
		{
			string seName = string.Empty;
			// A missing id clears SeName to an empty string rather than leaving the previous
			// value.
			if (dictionary.TryGetValue("id", out seName))
			{
				this.SeName = seName;
				break;
			}
			this.SeName = string.Empty;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_SE_STOP:
			break;
		case ScriptCommandConst.ScenarioType.SN_BGM_PLAY:
		{
			string bgmCueName;
			if (dictionary.TryGetValue("id", out bgmCueName))
			{
				this.BgmCueName = bgmCueName;
				break;
			}
			this.BgmCueName = string.Empty;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_BGM_STOP:
			break;
		case ScriptCommandConst.ScenarioType.SN_DESCRIPTION_INIT:
			break;
		case ScriptCommandConst.ScenarioType.SN_DESCRIPTION_DATA_ADD:
		{
			// Each of the four description fields falls back to an empty string when its key is
			// missing. Only src gets the newline conversion.
			string text = string.Empty;
			if (dictionary.TryGetValue("imagepath", out text))
			{
				this.ImageDescriptionImagePath = text;
			}
			else
			{
				this.ImageDescriptionImagePath = string.Empty;
			}
			string text2 = string.Empty;
			if (dictionary.TryGetValue("src", out text2))
			{
				this.ImageDescriptionString = this.ConvStringToEscape(text2);
			}
			else
			{
				this.ImageDescriptionString = string.Empty;
			}
			string text3 = string.Empty;
			if (dictionary.TryGetValue("facial", out text3))
			{
				this.ImageDescriptionFacial = text3;
			}
			else
			{
				this.ImageDescriptionFacial = string.Empty;
			}
			string text4 = string.Empty;
			if (dictionary.TryGetValue("seid", out text4))
			{
				this.ImageDescriptionSe = text4;
				break;
			}
			this.ImageDescriptionSe = string.Empty;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_INPUT_USER_NAME:
			break;
		case ScriptCommandConst.ScenarioType.SN_INPUT_USER_SEX:
			break;
		case ScriptCommandConst.ScenarioType.SN_MASK_SHOW:
		{
			string text;
			// Both mask fields fall back to empty strings when their keys are absent.
			if (dictionary.TryGetValue("maskType", out text))
			{
				this.TutorialMaskType = text;
			}
			else
			{
				this.TutorialMaskType = string.Empty;
			}
			string text2 = string.Empty;
			if (dictionary.TryGetValue("buttonName", out text2))
			{
				this.TutorialMaskNotifyButtonName = text2;
				break;
			}
			this.TutorialMaskNotifyButtonName = string.Empty;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_TAP:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_FLICK:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_LONGTAP:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_SAMETIMETAP:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_ANIME_START:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_ANIME_END:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_GAUGE:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_TAP:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_FLICK:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_REPLACE:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_APEAL:
		case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_ANIMATION:
		{
			string text;
			// Every live and battle tutorial step shares the integer mode key, which defaults to
			// 0.
			if (dictionary.TryGetValue("mode", out text))
			{
				this.LiveTutorialMode = int.Parse(text);
				break;
			}
			this.LiveTutorialMode = 0;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_ARROW_SHOW:
		{
			// The arrow position comes from x/y like the other offsets. rotate is parsed as an
			// integer and stored as a float, so "90" gives 90f and "90.5" throws FormatException.
			this.ArrowOffset = this.GetOffsetPosition(dictionary);
			string text = string.Empty;
			if (dictionary.TryGetValue("rotate", out text))
			{
				this.ArrowRotate = int.Parse(text);
				break;
			}
			this.ArrowRotate = 0f;
			break;
		}
		case ScriptCommandConst.ScenarioType.SN_ARROW_HIDE:
			break;
		case ScriptCommandConst.ScenarioType.SN_SHOW_GAMECLEAR_DIALOG:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Replaces every occurrence of the nickname and honorific tokens with the current user's
	/// values. When UserDataManager returns no user data, SerifText is written back unchanged.
	/// </summary>
	public void RepalceUserNickName()
	{
		string text = this.SerifText;
		UserData userData = Singleton<UserDataManager>.Instance.GetUserData();
		if (userData != null)
		{
			text = text.Replace("<nickname>", userData.nickname);
			text = text.Replace("<honorific>", HonorificDatabase.GetListForHonorificID(userData.honorific_id));
		}
		this.SerifText = text;
	}
}
