/*
 * Runs a multi-step account-link dialog. Each State starts a coroutine that opens one of six
 * panels and waits on local flags that button callbacks set. It then calls UpdateState with the
 * next State. Button handlers ignore taps while a panel animates, close their panel through
 * CloseDialog, and only then run the callback that the Init* method stored, so the waiting
 * coroutine resumes after the close animation. The link path queries MelmeZo, refreshes account
 * data from the server, picks a udkey and downloads the cloud save; when both device and cloud
 * data exist, it opens a second instance of this controller in Select mode. The Finish, Kill and
 * SelectCancel states end the flow by invoking the caller's close or cancel callback, and static
 * methods read status or log in outside any dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level5IDLinkController : MonoBehaviour {
	/// <summary>
	/// Indexed in Root order, from Agreement 0 through Confirm 5, because the Init* methods and
	/// CloseDialog use those literal indices; the inspector lists must keep that order.
	/// </summary>
	[SerializeField]
	private List<Text> TitleTexts = new List<Text>();

	/// <summary>
	/// Each Init* method activates and opens one entry, and CloseDialog closes and deactivates it.
	/// If an entry is null, CloseDialog does nothing, and the callback it was given never runs.
	/// </summary>
	[SerializeField]
	private List<DialogBase> DialogBases = new List<DialogBase>();

	/// <summary>
	/// Given OnSelectLinkClick as its item handler in InitSelect.
	/// </summary>
	[SerializeField]
	private Level5IDLinkListController SelectListController;

	/// <summary>
	/// Filled with the chosen list entry by InitConfirm.
	/// </summary>
	[SerializeField]
	private Level5IDLinkListItemUIController ConfirmUIController;

	[SerializeField]
	private Text AgreementText1;

	[SerializeField]
	private Text AgreementText2;

	[SerializeField]
	private Text FirstDescriptionText;

	[SerializeField]
	private Text FirstStartText;

	[SerializeField]
	private Text FirstLinkText;

	[SerializeField]
	private Text ExplanationText;

	[SerializeField]
	private Text MenuDescriptionText;

	[SerializeField]
	private Text MenuCreateText;

	[SerializeField]
	private Text MenuLinkText;

	[SerializeField]
	private Text SelectDescriptionText1;

	[SerializeField]
	private Text SelectDescriptionText2;

	[SerializeField]
	private Text ConfirmDescriptionText1;

	[SerializeField]
	private Text ConfirmDescriptionText2;

	[SerializeField]
	private Canvas CameraCanvas;

	/// <summary>
	/// Update emulates a tap on the back button that matches CurrentState when the device back key
	/// is pressed, so the back key goes through the same handler and tap guard as a real tap.
	/// </summary>
	[SerializeField]
	private Button AgreementBackButton;

	[SerializeField]
	private Button ExplanationBackButton;

	[SerializeField]
	private Button FirstBackButton;

	[SerializeField]
	private Button MenuBackButton;

	[SerializeField]
	private Button SelectBackButton;

	[SerializeField]
	private Button ConfirmBackButton;

	/// <summary>
	/// Button callbacks stored by the Init* methods. Each On*Click handler passes one of them to
	/// CloseDialog, so it runs only after the close animation ends; most of them just flip flags
	/// that a waiting coroutine polls.
	/// </summary>
	private Action PressAgreementYesCallback;

	private Action PressAgreementNoCallback;

	private Action PressAgreementAgreeCallback;

	private Action PressFirstStartCallback;

	private Action PressFirstLinkCallback;

	private Action PressFirstCloseCallback;

	/// <summary>
	/// Supplied to StartDialog by the caller and possibly null. CoFinish, CoKill and
	/// CoSelectExecution invoke the close callback, and CoSelectCancel invokes the cancel callback.
	/// </summary>
	private Action PressControllerCloseCallback;

	private Action PressControllerCancelCallback;

	private Action PressExplanationYesCallback;

	private Action PressExplanationNoCallback;

	private Action PressMenuCreateCallback;

	private Action PressMenuLinkCallback;

	private Action PressMenuCloseCallback;

	private Action PressSelectNoCallback;

	private Action PressConfirmYesCallback;

	private Action PressConfirmNoCallback;

	/// <summary>
	/// Set once in Init. It decides whether the flow starts at Menu rather than Agreement, and
	/// where Agreement and Explanation lead next.
	/// </summary>
	private bool IsMELMEZO;

	private static readonly string PrefabResourcesName = "Prefabs/CommonUI/Level5IDLinkController";

	/// <summary>
	/// Opened by the Menu panel's create button, but only after CheckMELMEZOLink reports success.
	/// </summary>
	private static readonly string UserRegistrationUrl = "https://auth.idservice.example/user_registration?game_id=22";

	private static readonly string L5IDURLScheme = "http://";

	private static readonly string L5IDURLPrefix = string.Empty;

	private static readonly string L5IDURLPath = "idservice.example/";

	/// <summary>
	/// Static readonly fields initialize in textual order, so the three parts above are already
	/// assigned when this runs. Moving this line above them would concatenate nulls, which become
	/// empty strings.
	/// </summary>
	private static readonly string L5IDURL = Level5IDLinkController.L5IDURLScheme + Level5IDLinkController.L5IDURLPrefix + Level5IDLinkController.L5IDURLPath;

	/// <summary>
	/// Static, so every instance shares them: CoMELMEZOLinkDevice in the outer dialog fills them,
	/// and the nested Select instance reads them in CoSelect and CoConfirm.
	/// </summary>
	private static string CloudSaveDataStr = string.Empty;

	private static string LocalSaveDataStr = string.Empty;

	/// <summary>
	/// Update reads this to choose the back button to emulate. CloseDialog resets it to None once a
	/// panel finishes closing, while InitConfirm and CoConfirm write it directly.
	/// </summary>
	private Level5IDLinkController.State CurrentState;

	private Level5IDLinkListData SelectData;

	/// <summary>
	/// Set when CoAgreement opens the terms page. While it is non-null, the back key closes the web
	/// view instead of emulating a panel button.
	/// </summary>
	private WebViewController WebView;

	/// <summary>
	/// Checked by IsTapBan. Opening is raised during the Explanation and Menu open animations and
	/// during CoMenu's status request; Closing is raised during every CloseDialog animation.
	/// </summary>
	public bool IsDialogOpening;

	public bool IsDialogClosing;

	/// <summary>
	/// Loads and instantiates the prefab, and Init picks the first State. Example: isMELMEZO true
	/// with isSelect false starts at Menu, and isSelect true starts at Select whatever isMELMEZO
	/// is.
	/// </summary>
	public static Level5IDLinkController StartDialog(bool isMELMEZO, bool isSelect, Action callbackOnClickClose, Action callbackOnClickCancel = null)
	{
		GameObject original = (GameObject)Resources.Load(Level5IDLinkController.PrefabResourcesName);
		// Every call creates a separate instance. The nested Select dialog in CoMELMEZOLinkDevice
		// relies on this.
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		Level5IDLinkController component = gameObject.GetComponent<Level5IDLinkController>();
		component.Init(isMELMEZO, isSelect, callbackOnClickClose, callbackOnClickCancel);
		return component;
	}

	private void Init(bool isMELMEZO, bool isSelect, Action callbackOnClickClose, Action callbackOnClickCancel)
	{
		// Binds the canvas to whichever camera is main when the dialog is created.
		this.CameraCanvas.worldCamera = Camera.main;
		this.IsMELMEZO = isMELMEZO;
		this.PressControllerCloseCallback = callbackOnClickClose;
		this.PressControllerCancelCallback = callbackOnClickCancel;
		// Later checks win: the start is Agreement by default, Menu when isMELMEZO, and Select
		// whenever isSelect is set.
		Level5IDLinkController.State state = Level5IDLinkController.State.Agreement;
		if (this.IsMELMEZO)
		{
			state = Level5IDLinkController.State.Menu;
		}
		if (isSelect)
		{
			state = Level5IDLinkController.State.Select;
		}
		this.UpdateState(state);
	}

	/// <summary>
	/// Records the state and starts its coroutine. Once a state coroutine's wait ends, it either
	/// calls UpdateState again or invokes a caller callback, so the object moves through the flow
	/// one state at a time.
	/// </summary>
	private void UpdateState(Level5IDLinkController.State state)
	{
		this.CurrentState = state;
		switch (state)
		{
		case Level5IDLinkController.State.None:
		default:
			break;
		case Level5IDLinkController.State.Agreement:
			base.StartCoroutine(this.CoAgreement());
			break;
		case Level5IDLinkController.State.Explanation:
			// For Explanation, Menu and Select, GameManager.SkipLevel5IDProcessing chooses between
			// two delegates. The first jumps to Kill, and the second starts the panel's coroutine.
			Singleton<GameManager>.Instance.SkipLevel5IDProcessing(delegate
			{
				this.UpdateState(Level5IDLinkController.State.Kill);
			}, delegate
			{
				base.StartCoroutine(this.CoExplanation());
			});
			break;
		case Level5IDLinkController.State.First:
			base.StartCoroutine(this.CoFirst());
			break;
		case Level5IDLinkController.State.Menu:
			Singleton<GameManager>.Instance.SkipLevel5IDProcessing(delegate
			{
				this.UpdateState(Level5IDLinkController.State.Kill);
			}, delegate
			{
				base.StartCoroutine(this.CoMenu());
			});
			break;
		case Level5IDLinkController.State.Finish:
			base.StartCoroutine(this.CoFinish());
			break;
		case Level5IDLinkController.State.Kill:
			base.StartCoroutine(this.CoKill());
			break;
		case Level5IDLinkController.State.Select:
			Singleton<GameManager>.Instance.SkipLevel5IDProcessing(delegate
			{
				this.UpdateState(Level5IDLinkController.State.Kill);
			}, delegate
			{
				base.StartCoroutine(this.CoSelect());
			});
			break;
		case Level5IDLinkController.State.SelectCancel:
			base.StartCoroutine(this.CoSelectCancel());
			break;
		// Nothing starts here for Confirm or ConfirmCancel. The Confirm panel opens from
		// OnSelectLinkClick through CoConfirm, and InitConfirm sets CurrentState itself.
		case Level5IDLinkController.State.Confirm:
			break;
		case Level5IDLinkController.State.ConfirmCancel:
			break;
		}
	}

	private IEnumerator CoAgreement()
	{
		// If the agreement version is already accepted, the panel is skipped: a dialog in the
		// linked flow goes to Explanation, and any other finishes at once.
		if (Singleton<GameManager>.Instance.CheckAgreementVersion())
		{
			if (this.IsMELMEZO)
			{
				this.UpdateState(Level5IDLinkController.State.Explanation);
			}
			else
			{
				this.UpdateState(Level5IDLinkController.State.Finish);
			}
			yield break;
		}
		bool isLoop = true;
		Level5IDLinkController.State nextState = Level5IDLinkController.State.Finish;
		// The yes callback stores the current agreement-version constant and moves to Explanation,
		// or to Finish if the save already marks the account as linked. No ends in Kill. The third
		// button shows the terms page and then returns to Agreement so the panel appears again.
		base.StartCoroutine(this.InitAgreement(TextDatabase.Get("VALDERA_AGREEMENT_DIALOG_TITLE"), TextDatabase.Get("VALDERA_AGREEMENT_DIALOG_LINE1"), TextDatabase.Get("VALDERA_AGREEMENT_DIALOG_LINE2"), delegate
		{
			string text = UserSaveData.GetString(UserSaveData.SaveNumber.AgreementVersion, null, GameDataManager.SaveType.Number1);
			bool flag = UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1;
			nextState = ((!flag) ? Level5IDLinkController.State.Explanation : Level5IDLinkController.State.Finish);
			text = GameConstantDatabase.GetString("TITLE_AGREEMENT_VERSION");
			UserSaveData.Set(UserSaveData.SaveNumber.AgreementVersion, text, GameDataManager.SaveType.Number1);
			UserSaveData.Save();
			isLoop = false;
		}, delegate
		{
			nextState = Level5IDLinkController.State.Kill;
			isLoop = false;
		}, delegate
		{
			nextState = Level5IDLinkController.State.Agreement;
			isLoop = false;
		}));
		// Polls once per frame; the callbacks flip the flags only after the close animation.
		while (isLoop)
		{
			yield return 0;
		}
		// isLoop is reused here to wait for the web view's close callback, so
		// UpdateState(Agreement) shows the panel again only after the terms page is dismissed.
		if (nextState == Level5IDLinkController.State.Agreement)
		{
			isLoop = true;
			string url = string.Empty;
			GameManager.CreateAndroidTermsData();
			// CreateAndroidTermsData is called before the web view loads this local file path.
			url = "file://" + Application.persistentDataPath + "/Android/Html/help/terms_of_service_first.html";
			this.WebView = WebViewController.StartDialog(url, "利用規約", false, delegate
			{
				isLoop = false;
			});
		}
		// Passes straight through for Finish, Explanation or Kill, because only the terms branch
		// set isLoop back to true.
		while (isLoop)
		{
			yield return 0;
		}
		this.UpdateState(nextState);
		yield break;
	}

	private IEnumerator CoFirst()
	{
		bool isLoop = true;
		bool isStartLink = false;
		bool isLink = false;
		bool isSuccess = true;
		Level5IDLinkController.State state = Level5IDLinkController.State.Finish;
		// Start sets isLink, so the later wait depends only on MelmeZo. Link sets isStartLink to
		// run the device link, and Close leads to Kill.
		base.StartCoroutine(this.InitFirst(delegate
		{
			state = Level5IDLinkController.State.Finish;
			isLoop = false;
			isLink = true;
		}, delegate
		{
			isStartLink = true;
			isLoop = false;
		}, delegate
		{
			state = Level5IDLinkController.State.Kill;
			isLoop = false;
		}));
		while (isLoop)
		{
			yield return 0;
		}
		if (isStartLink)
		{
			// Status setup is awaited first. CoMELMEZOLinkDevice is then started without waiting,
			// and the loop below waits for its callback instead.
			yield return base.StartCoroutine(Singleton<GameManager>.Instance.SetupMelmezoStatus(UserSaveData.GetMelmezoUdkey()));
			base.StartCoroutine(this.CoMELMEZOLinkDevice(delegate(bool link, bool success)
			{
				isLink = link;
				isSuccess = success;
			}));
			state = Level5IDLinkController.State.Finish;
		}
		if (state == Level5IDLinkController.State.Finish)
		{
			// Both conditions are needed: the request must be finished and CoMELMEZOLinkDevice must
			// have reported back.
			while (!MelmeZo.IsEndRequest() || !isLink)
			{
				yield return 0;
			}
			// isSuccess turns false only when CoMELMEZOLinkDevice reports a failed link; the Start
			// path keeps it true and reaches Finish.
			if (isSuccess)
			{
				Debug.Log("Reqest end : sampleuser");
			}
			else
			{
				state = Level5IDLinkController.State.Kill;
			}
		}
		this.UpdateState(state);
		yield break;
	}

	private IEnumerator CoExplanation()
	{
		bool isLoop = true;
		Level5IDLinkController.State state = Level5IDLinkController.State.Finish;
		// Yes continues to Menu in the linked flow and to First otherwise; No ends in Kill.
		base.StartCoroutine(this.InitExplanation("連動・機種変について", "VALDERA IDに連動することで\nセーブデータをアップロードすることができます。\n\nアップロードしたセーブデータはLEVEL5 IDに\n連動した他端末でダウンロードすることができます。\n\n登録や連動はゲームを進めた後でも\n行うことができます。", delegate
		{
			state = ((!this.IsMELMEZO) ? Level5IDLinkController.State.First : Level5IDLinkController.State.Menu);
			isLoop = false;
		}, delegate
		{
			state = Level5IDLinkController.State.Kill;
			isLoop = false;
		}));
		while (isLoop)
		{
			yield return 0;
		}
		this.UpdateState(state);
		yield break;
	}

	private IEnumerator CoMenu()
	{
		bool isLoop = true;
		bool isLink = false;
		bool isSuccess = true;
		Level5IDLinkController.State state = Level5IDLinkController.State.Finish;
		// Raising IsDialogOpening during the status request makes IsTapBan block taps and the back
		// key before the panel exists. The request is skipped when offline.
		this.IsDialogOpening = true;
		if (Singleton<GameManager>.Instance.IsNetworkConnection())
		{
			yield return base.StartCoroutine(Singleton<GameManager>.Instance.SetupMelmezoStatus(UserSaveData.GetMelmezoUdkey()));
		}
		this.IsDialogOpening = false;
		base.StartCoroutine(this.InitMenu(delegate
		{
			// Create opens the registration page only when CheckMELMEZOLink succeeds, and shows a
			// network error otherwise. Either way the dialog then ends in Kill.
			base.StartCoroutine(this.CheckMELMEZOLink(delegate(bool success)
			{
				isSuccess = success;
				if (success)
				{
					Application.OpenURL(Level5IDLinkController.UserRegistrationUrl);
					isLoop = false;
				}
				else
				{
					DialogController dialog = null;
					this.IsDialogOpening = true;
					dialog = DialogController.StartDialog("通信エラーが発生しました。\n通信環境をご確認の上、\nもう一度お試しください。", delegate
					{
						dialog.CloseDialog(null);
						isLoop = false;
					}, true, false, delegate
					{
						this.IsDialogOpening = false;
					});
				}
				// Setting Kill after isLoop has been cleared still takes effect, because the
				// waiting loop reads the flags only on a later frame.
				state = Level5IDLinkController.State.Kill;
			}));
		}, delegate
		{
			// Starts CoMELMEZOLinkDevice without waiting and releases the loop at once; the Finish
			// branch below then waits for its callback.
			base.StartCoroutine(this.CoMELMEZOLinkDevice(delegate(bool link, bool success)
			{
				isLink = link;
				isSuccess = success;
			}));
			state = Level5IDLinkController.State.Finish;
			isLoop = false;
		}, delegate
		{
			state = Level5IDLinkController.State.Kill;
			isLoop = false;
		}));
		while (isLoop)
		{
			yield return 0;
		}
		// Create and Close both end as Kill, so only the Link button reaches this wait. If the
		// link fails, success comes back false and Finish becomes Kill.
		if (state == Level5IDLinkController.State.Finish)
		{
			while (!MelmeZo.IsEndRequest() || !isLink)
			{
				yield return 0;
			}
			if (isSuccess)
			{
				Debug.Log("Reqest end : sampleuser");
			}
			else
			{
				state = Level5IDLinkController.State.Kill;
			}
		}
		this.UpdateState(state);
		yield break;
	}

	/// <summary>
	/// Finish only invokes the caller's close callback and never destroys this object. Teardown is
	/// up to that callback, as in the nested Select dialog, whose callback calls
	/// CloseDialog(Action).
	/// </summary>
	private IEnumerator CoFinish()
	{
		Debug.Log("CoFinish PressControllerCloseCallback start");
		if (this.PressControllerCloseCallback != null)
		{
			this.PressControllerCloseCallback();
		}
		yield break;
	}

	private IEnumerator CoKill()
	{
		// Kill calls the same close callback as Finish, so the caller cannot tell the two apart
		// through the callback alone.
		if (this.PressControllerCloseCallback != null)
		{
			this.PressControllerCloseCallback();
		}
		yield break;
	}

	private IEnumerator CoSelect()
	{
		bool isLoop = true;
		Level5IDLinkController.State state = Level5IDLinkController.State.Finish;
		// List items reach OnSelectLinkClick through InitSelect. Only the No button ends this
		// coroutine, and only when SetSelectUdkey succeeds, because its callback is skipped when
		// MelmeZo.SelectUdkey fails.
		base.StartCoroutine(this.InitSelect("連動するデータを選ぶ", "連動するデータを選んでください。 ", "選ばなかった方のデータは削除されます。", delegate
		{
			base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.LocalSaveDataStr, delegate
			{
				state = Level5IDLinkController.State.SelectCancel;
				isLoop = false;
			}));
		}));
		while (isLoop)
		{
			yield return 0;
		}
		this.UpdateState(state);
		yield break;
	}

	private IEnumerator CoSelectCancel()
	{
		// Ends the Select flow through the cancel callback given to StartDialog.
		if (this.PressControllerCancelCallback != null)
		{
			this.PressControllerCancelCallback();
		}
		yield break;
	}

	private IEnumerator CoSelectExecution(string gdkey)
	{
		// Waits for the server to accept the chosen gdkey, then closes both the Confirm and Select
		// panels and calls the close callback.
		yield return base.StartCoroutine(this.RunAccountSelectAccountData(gdkey));
		this.CloseDialog(Level5IDLinkController.Root.Confirm, null);
		this.CloseDialog(Level5IDLinkController.Root.Select, null);
		if (this.PressControllerCloseCallback != null)
		{
			this.PressControllerCloseCallback();
		}
		yield break;
	}

	private IEnumerator CoConfirm(Level5IDLinkListData linkData)
	{
		bool isLoop = true;
		bool isSelect = false;
		string description1 = "アップロードされているこのデータを選びますか？";
		string description2 = "※端末内のデータは削除されます。";
		// A device entry leaves the uploaded data in place, while a cloud entry replaces the
		// device data; this is why the two warnings differ.
		if (linkData.IsLocal)
		{
			description1 = "端末にあるこのデータを選びますか？";
			description2 = "※アップロードされているデータは削除されません。";
		}
		base.StartCoroutine(this.InitConfirm("確認", description1, description2, delegate
		{
			isLoop = false;
			isSelect = true;
		}, delegate
		{
			isLoop = false;
			// Puts CurrentState back to Select, then closes the Confirm panel.
			this.CurrentState = Level5IDLinkController.State.Select;
			this.CloseDialog(Level5IDLinkController.Root.Confirm, null);
		}, linkData));
		while (isLoop)
		{
			yield return null;
		}
		// On yes, a udkey is selected and the server-side selection starts without waiting. If a
		// cloud entry was picked, the cloud save is then written to the device, and the close
		// callback is called.
		if (isSelect)
		{
			if (!linkData.IsLocal)
			{
				yield return base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.CloudSaveDataStr, null));
			}
			else
			{
				yield return base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.LocalSaveDataStr, null));
			}
			base.StartCoroutine(this.CoSelectExecution(linkData.GDKey));
			if (!linkData.IsLocal)
			{
				SaveData.Downloading(Level5IDLinkController.CloudSaveDataStr);
				UserSaveData.Save();
			}
			if (this.PressControllerCloseCallback != null)
			{
				this.PressControllerCloseCallback();
			}
		}
		yield break;
	}

	private IEnumerator InitAgreement(string title, string description1, string description2, Action callbackOnClickYes, Action callbackOnClickNo, Action callbackOnClickAgreement)
	{
		// Panel 0 matches Root.Agreement. Because there is no yield before yield break,
		// StartCoroutine runs this body to the end before returning, so texts and callbacks are
		// set right away; the same holds for each Init* method.
		int index = 0;
		this.DialogBases[index].gameObject.SetActive(true);
		base.StartCoroutine(this.DialogBases[index].Open(false, null));
		this.TitleTexts[index].text = title;
		this.AgreementText1.text = description1;
		this.AgreementText2.text = description2;
		this.PressAgreementYesCallback = callbackOnClickYes;
		this.PressAgreementNoCallback = callbackOnClickNo;
		this.PressAgreementAgreeCallback = callbackOnClickAgreement;
		yield break;
	}

	private IEnumerator InitFirst(Action callbackStartEvent, Action callbackLinkEvent, Action callbackCloseEvent)
	{
		// Panel 2 matches Root.First; the stored callbacks serve OnFirstStartClick,
		// OnFirstLinkClick and OnFirstCloseClick.
		int index = 2;
		this.DialogBases[index].gameObject.SetActive(true);
		base.StartCoroutine(this.DialogBases[index].Open(false, null));
		this.TitleTexts[index].text = "データ連動";
		this.FirstDescriptionText.text = "<color=red>※あとからデータ連動することができます</color>";
		this.FirstStartText.text = "<color=red>すぐにゲームを\nはじめたい</color>\n場合はこちら";
		this.FirstLinkText.text = "機種変更などで\n<color=red>データひきつぎ</color>の\n場合はこちら";
		this.PressFirstStartCallback = callbackStartEvent;
		this.PressFirstLinkCallback = callbackLinkEvent;
		this.PressFirstCloseCallback = callbackCloseEvent;
		yield break;
	}

	public IEnumerator InitExplanation(string title, string explanation, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		// Panel 1 matches Root.Explanation. Unlike Agreement, First, Select and Confirm, this
		// panel raises IsDialogOpening until the open animation's callback clears it.
		int index = 1;
		this.DialogBases[index].gameObject.SetActive(true);
		this.IsDialogOpening = true;
		base.StartCoroutine(this.DialogBases[index].Open(false, delegate
		{
			this.IsDialogOpening = false;
		}));
		this.TitleTexts[index].text = title;
		this.ExplanationText.text = explanation;
		this.PressExplanationYesCallback = callbackOnClickYes;
		this.PressExplanationNoCallback = callbackOnClickNo;
		yield break;
	}

	private IEnumerator InitMenu(Action callbackCreateEvent, Action callbackLinkEvent, Action callbackCloseEvent)
	{
		// Panel 3 matches Root.Menu. It is also the panel that CloseDialog(Action) animates before
		// destroying the object.
		int index = 3;
		this.DialogBases[index].gameObject.SetActive(true);
		this.IsDialogOpening = true;
		base.StartCoroutine(this.DialogBases[index].Open(false, delegate
		{
			this.IsDialogOpening = false;
		}));
		this.TitleTexts[index].text = "VALDERA ID 連動";
		this.MenuDescriptionText.text = "機種変更を行う場合は、遊んでいた端末で\nVALDERA IDの連動とセーブデータの\nアップロードを済ませてから連動してください。";
		this.MenuCreateText.text = "VALDERA IDを\nまだ持っていない方";
		this.MenuLinkText.text = "VALDERA IDを\nすでにお持ちの方";
		this.PressMenuCreateCallback = callbackCreateEvent;
		this.PressMenuLinkCallback = callbackLinkEvent;
		this.PressMenuCloseCallback = callbackCloseEvent;
		yield break;
	}

	private IEnumerator InitSelect(string title, string description1, string description2, Action callbackOnClickNo)
	{
		// Panel 4 matches Root.Select; the No callback is stored for OnSelectNoClick.
		int index = 4;
		this.DialogBases[index].gameObject.SetActive(true);
		base.StartCoroutine(this.DialogBases[index].Open(false, null));
		this.SelectListController.Init(new Level5IDLinkListController.OnItemSelectedEvent(this.OnSelectLinkClick));
		this.TitleTexts[index].text = title;
		this.SelectDescriptionText1.text = description1;
		this.SelectDescriptionText2.text = description2;
		this.PressSelectNoCallback = callbackOnClickNo;
		yield break;
	}

	/// <summary>
	/// Waits for any pending request, then logs in and requests the status. A failed login or a
	/// nonzero status code shows the error dialog that returns to title. Status 0 saves the default
	/// udkey, the status code and both client request versions.
	/// </summary>
	public static IEnumerator InitializeLevel5ID()
	{
		while (!MelmeZo.IsEndRequest())
		{
			yield return null;
		}
		// The login result is checked at once; the wait that follows covers the request that Login
		// started.
		MelmeZoResult result = MelmeZo.Login();
		if (result.IsFailure)
		{
			yield return Singleton<GameManager>.Instance.StartCoroutine(Singleton<GameDataManager>.Instance.MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
		}
		else
		{
			while (!MelmeZo.IsEndRequest())
			{
				yield return null;
			}
			MelmeZo.MelmeZoStatus();
			while (!MelmeZo.IsEndRequest())
			{
				yield return null;
			}
			if (MelmeZo.GetLastStatusCode() == 0)
			{
				string udkey = MelmeZo.GetUdkey(-1);
				UserSaveData.SetMelmezoUdkey(udkey);
				UserSaveData.Set(UserSaveData.SaveNumber.CurrentMELMEZOStatus, MelmeZo.GetMelmeZoStatusCode(), GameDataManager.SaveType.Number1);
				UserSaveData.Set(UserSaveData.SaveNumber.CurrentAndroidRcClientVersion, MelmeZo.GetAndroidRequestVersion(), GameDataManager.SaveType.Number1);
				UserSaveData.Set(UserSaveData.SaveNumber.CurrentIOSRcClientVersion, MelmeZo.GetiOSRequestVersion(), GameDataManager.SaveType.Number1);
				UserSaveData.Save();
			}
			else
			{
				yield return Singleton<GameManager>.Instance.StartCoroutine(Singleton<GameDataManager>.Instance.MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			}
		}
		yield break;
	}

	private IEnumerator InitConfirm(string title, string description1, string description2, Action callbackOnClickYes, Action callbackOnClickNo, Level5IDLinkListData linkData)
	{
		// Panel 5 matches Root.Confirm. CurrentState is set here so that Update maps the back key
		// to ConfirmBackButton.
		int index = 5;
		this.CurrentState = Level5IDLinkController.State.Confirm;
		this.DialogBases[index].gameObject.SetActive(true);
		base.StartCoroutine(this.DialogBases[index].Open(false, null));
		base.StartCoroutine(this.ConfirmUIController.Init(linkData, null));
		this.TitleTexts[index].text = title;
		this.ConfirmDescriptionText1.text = description1;
		this.ConfirmDescriptionText2.text = description2;
		this.PressConfirmYesCallback = callbackOnClickYes;
		this.PressConfirmNoCallback = callbackOnClickNo;
		yield break;
	}

	/// <summary>
	/// Every button handler follows the same pattern: drop the tap when IsTapBan is true, otherwise
	/// close its panel and run the stored callback after the animation.
	/// </summary>
	public void OnAgreementYesClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Agreement, this.PressAgreementYesCallback);
	}

	public void OnAgreementNoClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Agreement, this.PressAgreementNoCallback);
	}

	public void OnAgreementAgreeClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Agreement, this.PressAgreementAgreeCallback);
	}

	public void OnFirstStartClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.First, this.PressFirstStartCallback);
	}

	public void OnFirstLinkClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.First, this.PressFirstLinkCallback);
	}

	public void OnFirstCloseClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.First, this.PressFirstCloseCallback);
	}

	public void OnExplanationYesClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Explanation, this.PressExplanationYesCallback);
	}

	public void OnExplanationNoClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Explanation, this.PressExplanationNoCallback);
	}

	public void OnMenuCreateClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Menu, this.PressMenuCreateCallback);
	}

	public void OnMenuLinkClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Menu, this.PressMenuLinkCallback);
	}

	public void OnMenuCloseClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Menu, this.PressMenuCloseCallback);
	}

	/// <summary>
	/// Unlike the other handlers, this one leaves the Select panel open and opens Confirm on top of
	/// it.
	/// </summary>
	public void OnSelectLinkClick(Level5IDLinkListData linkData)
	{
		if (this.IsTapBan())
		{
			return;
		}
		base.StartCoroutine(this.CoConfirm(linkData));
	}

	public void OnSelectNoClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Select, this.PressSelectNoCallback);
	}

	public void OnConfirmYesClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Confirm, this.PressConfirmYesCallback);
	}

	public void OnConfirmNoClick()
	{
		if (this.IsTapBan())
		{
			return;
		}
		this.CloseDialog(Level5IDLinkController.Root.Confirm, this.PressConfirmNoCallback);
	}

	/// <summary>
	/// The callback runs when the close animation finishes, before the panel is deactivated and
	/// CurrentState is reset to None, so any state the callback writes directly is then overwritten
	/// with None.
	/// </summary>
	public void CloseDialog(Level5IDLinkController.Root root, Action callbackOnFinished = null)
	{
		int index = (int)root;
		if (this.DialogBases[index] != null)
		{
			this.IsDialogClosing = true;
			base.StartCoroutine(this.DialogBases[index].Close(delegate
			{
				if (callbackOnFinished != null)
				{
					callbackOnFinished();
				}
				this.DialogBases[index].gameObject.SetActive(false);
				this.IsDialogClosing = false;
				this.CurrentState = Level5IDLinkController.State.None;
			}));
			return;
		}
	}

	public void CloseDialog(Action callbackOnFinished = null)
	{
		// Always animates the Menu panel, whichever panel is showing, and destroys the whole
		// object after the callback; the nested Select instance is torn down this way.
		int index = 3;
		if (this.DialogBases[index] != null)
		{
			this.IsDialogClosing = true;
			base.StartCoroutine(this.DialogBases[index].Close(delegate
			{
				if (callbackOnFinished != null)
				{
					callbackOnFinished();
				}
				// Destroy takes effect at the end of the frame, so the two assignments after it
				// still run.
				UnityEngine.Object.Destroy(base.gameObject);
				this.IsDialogClosing = false;
				this.CurrentState = Level5IDLinkController.State.None;
			}));
			return;
		}
	}

	private IEnumerator RunAccountGetAccountData()
	{
		// Sends the stored UUID, or an empty string if none is saved, and retries on connection
		// errors. A failure reports a fatal error, and a success replaces and saves the account
		// data.
		MessageAccountGetAccountData msg = new MessageAccountGetAccountData(new MessageAccountGetAccountData.MessageSendData
		{
			uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1)
		}, null);
		msg.IsRetryWithConnectionError = true;
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());
		if (!msg.IsSuccess)
		{
			FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "MessageAccountGetAccountData失敗");
		}
		else
		{
			MessageAccountGetAccountData.MessageReceiveData res = msg.ReceiveData as MessageAccountGetAccountData.MessageReceiveData;
			Singleton<AccountDataManager>.Instance.SetAccountData(res.account_data);
			Singleton<AccountDataManager>.Instance.Save();
		}
		yield break;
	}

	private IEnumerator RunAccountSelectAccountData(string gdkey)
	{
		// Works like RunAccountGetAccountData but also sends the chosen gdkey; the reply's account
		// data replaces the stored data.
		MessageAccountSelectAccountData msg = new MessageAccountSelectAccountData(new MessageAccountSelectAccountData.MessageSendData
		{
			uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1),
			gdkey = gdkey
		}, null);
		msg.IsRetryWithConnectionError = true;
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());
		if (!msg.IsSuccess)
		{
			FatalError.ReportBreak(GameErrorCode.SelectAccountDataFailed, "MessageAccountSelectAccountData失敗");
		}
		else
		{
			MessageAccountSelectAccountData.MessageReceiveData res = msg.ReceiveData as MessageAccountSelectAccountData.MessageReceiveData;
			Singleton<AccountDataManager>.Instance.SetAccountData(res.account_data);
			Singleton<AccountDataManager>.Instance.Save();
		}
		yield break;
	}

	private IEnumerator CheckMELMEZOLink(Action<bool> callback)
	{
		// Keeps the loading overlay up during the status request. It reports true only for status
		// code 0 with a logged-in session.
		Singleton<Loading>.Instance.Begin();
		MelmeZo.MelmeZoStatus();
		while (!MelmeZo.IsEndRequest())
		{
			yield return null;
		}
		Singleton<Loading>.Instance.End();
		if (MelmeZo.GetLastStatusCode() == 0)
		{
			if (MelmeZo.IsLoggedIn())
			{
				callback(true);
			}
			else
			{
				callback(false);
			}
		}
		else
		{
			callback(false);
		}
		yield break;
	}

	private IEnumerator CoMELMEZOLinkDevice(Action<bool, bool> callback)
	{
		// Refreshes account data when local user data exists, auto-links the device, downloads the
		// cloud save, and then picks a path by whether an account list and cloud data exist. Every
		// return path calls callback with link true; success is false only when the link fails.
		Singleton<Loading>.Instance.Begin();
		Singleton<UserDataManager>.Instance.Load(GameDataManager.SaveType.Number1);
		// The account request is sent only when loaded user data exists; if it fails, a fatal
		// error is reported and the method carries on.
		if (Singleton<UserDataManager>.Instance.GetUserData() != null)
		{
			MessageAccountGetAccountData msg = new MessageAccountGetAccountData(new MessageAccountGetAccountData.MessageSendData
			{
				uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1)
			}, null);
			msg.IsRetryWithConnectionError = true;
			yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());
			if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "MessageAccountGetAccountData失敗");
			}
			else
			{
				MessageAccountGetAccountData.MessageReceiveData res = msg.ReceiveData as MessageAccountGetAccountData.MessageReceiveData;
				Singleton<AccountDataManager>.Instance.SetAccountData(res.account_data);
				Singleton<AccountDataManager>.Instance.Save();
			}
		}
		// Cleared so that values from an earlier run are not reused; the cloud download below
		// refills CloudSaveDataStr.
		Level5IDLinkController.CloudSaveDataStr = string.Empty;
		Level5IDLinkController.LocalSaveDataStr = string.Empty;
		List<AccountUser> localSaveDataList = new List<AccountUser>();
		DialogController dialog = null;
		bool isEnd = false;
		bool isUploaded = false;
		MelmeZo.StartAutoLinkDevice();
		while (!MelmeZo.IsEndRequest())
		{
			yield return null;
		}
		// A linked account logs in, selects a udkey through SetSelectUdkey, and logs in again
		// before the loading overlay ends.
		if (MelmeZo.IsLinkedAccount())
		{
			MelmeZo.Login();
			while (!MelmeZo.IsEndRequest())
			{
				yield return null;
			}
			yield return base.StartCoroutine(this.SetSelectUdkey(null, null));
			MelmeZo.Login();
			while (!MelmeZo.IsEndRequest())
			{
				yield return null;
			}
		}
		Singleton<Loading>.Instance.End();
		// Both status 0 and a linked account are required; if either fails, control goes to the
		// failure branch.
		if (MelmeZo.GetLastStatusCode() == 0 && MelmeZo.IsLinkedAccount())
		{
			string udKey = Singleton<GameManager>.Instance.GetUdkey();
			Debug.Log("CoMELMEZOLinkDevice : udKey" + udKey);
			yield return Singleton<GameManager>.Instance.SetupMelmezoStatus(udKey);
			int udKeyCnt = MelmeZo.GetUdkeyCount();
			int gdKeyCnt = MelmeZo.GetGdkeyCount(-1);
			// With no gdkey yet, one is created, UdkeyIndex is saved as -1, and the count is
			// bumped to match.
			if (gdKeyCnt == 0)
			{
				Singleton<GameManager>.Instance.CreateGdkey();
				UserSaveData.Set(UserSaveData.SaveNumber.UdkeyIndex, -1, GameDataManager.SaveType.Number1);
				gdKeyCnt++;
			}
			yield return base.StartCoroutine(Singleton<GameDataManager>.Instance.DownloadMELMEZOCloud(udKey, delegate(string json, bool isSuccess)
			{
				Level5IDLinkController.CloudSaveDataStr = json;
			}));
			localSaveDataList = Singleton<AccountDataManager>.Instance.GetAccountUserList();
			if (!string.IsNullOrEmpty(Level5IDLinkController.LocalSaveDataStr))
			{
				Level5IDLinkController.LocalSaveDataStr = SaveData.Uploading();
			}
			if (!string.IsNullOrEmpty(Level5IDLinkController.CloudSaveDataStr))
			{
				isUploaded = true;
			}
			// The branches are: an account list with cloud data opens a nested Select dialog; a
			// list alone marks the cloud link; cloud data alone asks whether to download; neither
			// selects a udkey and marks the cloud link.
			if (localSaveDataList != null)
			{
				if (isUploaded)
				{
					Level5IDLinkController controller = null;
					// A second instance in Select mode. Its close and cancel callbacks both call
					// its CloseDialog(Action), which destroys it and sets isEnd.
					controller = Level5IDLinkController.StartDialog(false, true, delegate
					{
						controller.CloseDialog(delegate
						{
							isEnd = true;
						});
					}, delegate
					{
						controller.CloseDialog(delegate
						{
							isEnd = true;
						});
					});
					while (!isEnd)
					{
						yield return null;
					}
					UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOCloudLink, 1, GameDataManager.SaveType.Number1);
					UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOLink, 1, GameDataManager.SaveType.Number1);
					UserSaveData.Save();
					Debug.Log("アカウント選択処理完了");
					callback(true, true);
					yield break;
				}
				UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOCloudLink, 1, GameDataManager.SaveType.Number1);
			}
			else if (isUploaded)
			{
				bool isCancel = false;
				dialog = DialogController.StartDialog(DialogController.Title.DownloadAgain, "連動セーブデータ取得", string.Empty, "アップロードされているセーブデータがありました\n\nセーブデータのダウンロードを行いますか？", string.Empty, delegate
				{
					dialog.CloseDialog(null);
					isEnd = true;
					Debug.Log("連動開始");
				}, delegate
				{
					dialog.CloseDialog(null);
					isEnd = true;
					isCancel = true;
				}, false);
				while (!isEnd)
				{
					yield return null;
				}
				// Declining the download keeps the device data: a udkey is still selected and the
				// account is marked linked, but not cloud-linked.
				if (isCancel)
				{
					Debug.Log("セーブデータ連携を中断しました");
					yield return base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.LocalSaveDataStr, null));
					callback(true, true);
					UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOLink, 1, GameDataManager.SaveType.Number1);
					UserSaveData.Save();
					yield break;
				}
				// Accepting selects a udkey, writes the cloud save onto the device with
				// SaveData.Downloading, and marks the cloud link.
				yield return base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.CloudSaveDataStr, null));
				SaveData.Downloading(Level5IDLinkController.CloudSaveDataStr);
				UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOCloudLink, 1, GameDataManager.SaveType.Number1);
				isEnd = true;
				Debug.Log("セーブデータダウンロード完了");
			}
			else
			{
				yield return base.StartCoroutine(this.SetSelectUdkey(Level5IDLinkController.LocalSaveDataStr, null));
				UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOCloudLink, 1, GameDataManager.SaveType.Number1);
				Debug.Log("ローカル・クラウド共にデータが存在しませんでした。");
			}
			UserSaveData.Set(UserSaveData.SaveNumber.IsMELMEZOLink, 1, GameDataManager.SaveType.Number1);
			UserSaveData.Save();
			callback(true, true);
			Debug.Log("連携完了");
		}
		else
		{
			// A nonzero status shows the error dialog that returns to title. Status 0 with no
			// linked account means the link was interrupted, so a notice is shown and the code
			// waits for it to close.
			if (MelmeZo.GetLastStatusCode() != 0)
			{
				yield return base.StartCoroutine(Singleton<GameDataManager>.Instance.MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			}
			else
			{
				bool isLoop = true;
				dialog = DialogController.StartDialog("アカウント連携処理が中断されました。", delegate
				{
					isLoop = false;
					dialog.CloseDialog(null);
				}, true, false, null);
				while (isLoop)
				{
					yield return null;
				}
			}
			callback(true, false);
			Debug.Log("連携失敗");
		}
		yield break;
	}

	private IEnumerator StartGDKeyOverflowDialog()
	{
		// Shows a message dialog and waits until its button closes it.
		bool isLoop = true;
		DialogController dialog = null;
		dialog = DialogController.StartDialog("GDKeyが上限を越えました", delegate
		{
			isLoop = false;
			dialog.CloseDialog(null);
		}, true, false, null);
		while (isLoop)
		{
			yield return null;
		}
		yield break;
	}

	public static IEnumerator SetMELMEZOStatus(Level5IDLinkController.OnMELMEZOEvent callback)
	{
		// Offline, the saved status is reported only if the save marks the account linked.
		// Example: IsMELMEZOLink 1 with CurrentMELMEZOStatus 3 reports 3, while IsMELMEZOLink 0
		// reports 0 whatever status is saved.
		if (!Singleton<GameManager>.Instance.IsNetworkConnection())
		{
			int statusCode = (UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) != 1) ? 0 : UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentMELMEZOStatus, 0, GameDataManager.SaveType.Number1);
			if (callback != null)
			{
				callback(statusCode);
			}
			yield break;
		}
		MelmeZo.MelmeZoStatus();
		while (!MelmeZo.IsEndRequest())
		{
			yield return null;
		}
		int ret = 0;
		// Online success stores and reports the live status. On failure, an error dialog is shown
		// and the callback receives 0.
		if (MelmeZo.GetLastStatusCode() == 0)
		{
			ret = MelmeZo.GetMelmeZoStatusCode();
			UserSaveData.Set(UserSaveData.SaveNumber.CurrentMELMEZOStatus, MelmeZo.GetMelmeZoStatusCode(), GameDataManager.SaveType.Number1);
			UserSaveData.Save();
		}
		else
		{
			yield return Singleton<GameDataManager>.Instance.StartCoroutine(Singleton<GameDataManager>.Instance.MELMEZOErrodrDialog(MelmeZo.GetLastStatusCode()));
		}
		if (callback != null)
		{
			callback(ret);
		}
		yield break;
	}

	public static void OpenL5IDURL()
	{
		// Opens the URL built from the three static parts.
		Application.OpenURL(Level5IDLinkController.L5IDURL);
	}

	public bool IsTapBan()
	{
		// Two or more simultaneous touches, a panel animating, or CoMenu's status request all
		// block input.
		bool flag = Input.touchCount > 1;
		return flag || this.IsDialogClosing || this.IsDialogOpening;
	}

	/// <summary>
	/// The back key is handled only when no scene change is running and taps are allowed. The web
	/// view takes priority, then the panel named by CurrentState; states with no back button, such
	/// as None after a close, ignore the key.
	/// </summary>
	private void Update()
	{
		if (!cTouchUtil.IsBackKeyDown())
		{
			return;
		}
		if (Singleton<GameSceneManager>.Instance.IsChangingScene)
		{
			return;
		}
		if (this.IsTapBan())
		{
			return;
		}
		if (this.WebView != null)
		{
			this.WebView.OnCloseWebView();
		}
		else if (this.CurrentState == Level5IDLinkController.State.Agreement)
		{
			cTouchUtil.EmulateTapButton(this.AgreementBackButton);
		}
		else if (this.CurrentState == Level5IDLinkController.State.Explanation)
		{
			cTouchUtil.EmulateTapButton(this.ExplanationBackButton);
		}
		else if (this.CurrentState == Level5IDLinkController.State.First)
		{
			cTouchUtil.EmulateTapButton(this.FirstBackButton);
		}
		else if (this.CurrentState == Level5IDLinkController.State.Menu)
		{
			cTouchUtil.EmulateTapButton(this.MenuBackButton);
		}
		else if (this.CurrentState == Level5IDLinkController.State.Select)
		{
			cTouchUtil.EmulateTapButton(this.SelectBackButton);
		}
		else if (this.CurrentState == Level5IDLinkController.State.Confirm)
		{
			cTouchUtil.EmulateTapButton(this.ConfirmBackButton);
		}
	}

	/// <summary>
	/// Creates the dialog without calling Init, so no state coroutine starts and no callbacks or
	/// camera are set. Only CurrentState is set, so the back key maps to ExplanationBackButton.
	/// </summary>
	public static Level5IDLinkController ExplanationStartDialog()
	{
		GameObject original = (GameObject)Resources.Load(Level5IDLinkController.PrefabResourcesName);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		Level5IDLinkController component = gameObject.GetComponent<Level5IDLinkController>();
		component.SetCurrentState(Level5IDLinkController.State.Explanation);
		component.IsDialogClosing = false;
		return component;
	}

	private void SetCurrentState(Level5IDLinkController.State state)
	{
		this.CurrentState = state;
	}

	private IEnumerator SetSelectUdkey(string json, Action callback)
	{
		string udkey = string.Empty;
		List<int> udkeyIndexList = new List<int>();
		// Collects the indices of udkeys that hold at least one gdkey. Example: gdkey counts [0,
		// 2, 1] give indices [1, 2].
		int udkeyCount = MelmeZo.GetUdkeyCount();
		Debug.Log("SetSelectUdkey() : GetUdkeyCount=" + udkeyCount);
		for (int index = 0; index < udkeyCount; index++)
		{
			if (0 < MelmeZo.GetGdkeyCount(index))
			{
				udkeyIndexList.Add(index);
			}
		}
		Debug.Log("SetSelectUdkey() : udkeyIndexList.Count=" + udkeyIndexList.Count);
		// When no udkey holds a gdkey, the code falls back to GetUdkey(-1) and logs a warning.
		if (udkeyIndexList.Count <= 0)
		{
			udkey = MelmeZo.GetUdkey(-1);
			Debug.LogWarning("Warning : udkeyIndexList.Count=" + udkeyIndexList.Count);
		}
		else if (udkeyIndexList.Count == 1)
		{
			udkey = MelmeZo.GetUdkey(udkeyIndexList[0]);
		}
		else
		{
			int count = udkeyIndexList.Count;
			string tempUdkey = string.Empty;
			List<string> udkeyList = new List<string>();
			bool isLoop = true;
			for (int i = 0; i < count; i++)
			{
				isLoop = true;
				tempUdkey = MelmeZo.GetUdkey(udkeyIndexList[i]);
				// Downloads each candidate's cloud save and keeps the udkey only if the download
				// succeeds with non-empty data. The isLoop wait also covers a callback that
				// arrives after the download coroutine returns.
				yield return base.StartCoroutine(Singleton<GameDataManager>.Instance.DownloadMELMEZOCloud(MelmeZo.GetUdkey(udkeyIndexList[i]), delegate(string cloudData, bool isSuccess)
				{
					if (isSuccess && !string.IsNullOrEmpty(cloudData))
					{
						udkeyList.Add(tempUdkey);
					}
					isLoop = false;
				}));
				while (isLoop)
				{
					yield return null;
				}
			}
			Debug.Log("SetSelectUdkey() : udkeyList.Count=" + udkeyList.Count);
			// The first udkey with cloud data wins. Example: for indices [1, 2] where only 2 has
			// data, udkey 2 is chosen; if neither has data, udkey 1 is used.
			if (udkeyList.Count > 0)
			{
				udkey = udkeyList[0];
			}
			else
			{
				udkey = MelmeZo.GetUdkey(udkeyIndexList[0]);
			}
		}
		Debug.Log("SetSelectUdkey() : udkey=" + udkey);
		MelmeZoResult res = MelmeZo.SelectUdkey(udkey);
		// On failure, the error dialog returns to title and callback is not called.
		if (res.IsFailure)
		{
			yield return base.StartCoroutine(Singleton<GameDataManager>.Instance.MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
		}
		else
		{
			if (callback != null)
			{
				callback();
			}
		}
		yield break;
	}

	/// <summary>
	/// Receives the status code from SetMELMEZOStatus, which is 0 when the code could not be read
	/// or the account is not linked.
	/// </summary>
	public delegate void OnMELMEZOEvent(int statusCode);

	/// <summary>
	/// The values also serve as indices into DialogBases and TitleTexts; Max is never used as an
	/// index.
	/// </summary>
	public enum Root
	{
		Agreement,
		Explanation,
		First,
		Menu,
		Select,
		Confirm,
		Max
	}

	/// <summary>
	/// Finish, Kill and SelectCancel end the flow through the caller's callbacks. UpdateState does
	/// nothing for Confirm or ConfirmCancel, and InitConfirm sets Confirm only as a CurrentState
	/// value for Update.
	/// </summary>
	private enum State
	{
		None,
		Agreement,
		Explanation,
		First,
		Menu,
		Finish,
		Kill,
		Select,
		SelectCancel,
		Confirm,
		ConfirmCancel,
		Max
	}
}
