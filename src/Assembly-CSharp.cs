/*
 * Holds serializable records for accounts, users, items, music results, stages, units and youkai,
 * plus the web view dialog and the home camera. WebViewController.StartDialog instantiates the
 * dialog prefab and hands controller.Init to DialogBaseWebView as its post-open callback. Init
 * computes pixel margins and runs CoWebView, which creates a WebView, waits for DoInit, then waits
 * in CoWaitClose until OnClickClose sets the close flag. OnCloseWebView runs the caller's
 * callback, closes the WebView, animates the dialog shut and destroys it. HomeCameraController
 * turns one-finger drags into clamped camera rotation and raycasts taps to youkai in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class AccountData : DataBasis
{
	public AccountData()
	{
	}

	public AccountData(int accountId, string gdkey, List<AccountUser> accountUsers)
	{
		account_id = accountId;
		this.gdkey = gdkey;
		account_users = accountUsers;
	}

	public readonly int account_id;
	public readonly string gdkey;

	public List<AccountUser> account_users;
}

[Serializable]
public class AccountUser : DataBasis
{
	public AccountUser()
	{
	}

	public AccountUser(int userId, int saveNo, string nickname, int honorificId, string identificationKey, UserYoukai userYoukai, long lastPlayedAt)
	{
		user_id = userId;
		save_no = saveNo;
		this.nickname = nickname;
		honorific_id = honorificId;
		identification_key = identificationKey;
		user_youkai = userYoukai;
		last_played_at = lastPlayedAt;
	}

	/// <summary>
	/// A user counts as valid only when a youkai record is attached; the other fields are not
	/// checked.
	/// </summary>
	public bool IsValid()
	{
		return user_youkai != null;
	}

	[SerializeField]
	public int user_id;
	[SerializeField]
	public int save_no;
	[SerializeField]
	public string nickname;
	[SerializeField]
	public int honorific_id;
	[SerializeField]
	public string identification_key;
	[SerializeField]
	public UserYoukai user_youkai;
	[SerializeField]
	public long last_played_at;
}

[Serializable]
internal class Achievement : DataBasis
{
	internal Achievement()
	{
	}

	internal Achievement(int score, int combo, int isFullcombo, int[] tapResults)
	{
		this.score = score;
		this.combo = combo;
		is_fullcombo = isFullcombo;
		tap_results = tapResults;
	}

	internal readonly int score;
	internal readonly int combo;
	internal readonly int is_fullcombo;
	/// <summary>
	/// The four-element initializer is replaced by whatever array the parameterized constructor
	/// receives, so its length is not guaranteed to be four.
	/// </summary>
	internal readonly int[] tap_results = new int[4];
}

[Serializable]
internal class CampaignData : DataBasis
{
	public CampaignData()
	{
	}

	internal readonly int id;
	internal readonly string name;
	internal readonly int item_id;
	internal readonly int item_count;
	internal readonly int start_at;
	internal readonly int end_at;
}

[Serializable]
internal class MaterialItem : DataBasis
{
	internal readonly int item_id;
	internal readonly int item_count;

	internal MaterialItem()
	{
	}

	internal MaterialItem(int id, int cnt)
	{
		item_id = id;
		item_count = cnt;
	}
}

[Serializable]
internal class MedalItem : DataBasis
{
	public MedalItem()
	{
	}

	internal readonly int no;
	internal readonly int item_id;
}

[Serializable]
internal class PremiumItemData : DataBasis
{
	public PremiumItemData()
	{
	}

	internal readonly int id;
	internal readonly string product_id;
	internal readonly string name;
	internal readonly string description;
	internal readonly int price_tier;
	internal readonly int price;
	internal readonly int quantity;
	internal readonly int free_quantity;
	internal readonly int bonus_item_id;
	internal readonly int bonus_item_quantity;
	internal readonly int seq;
	internal readonly string image_id;
}

[Serializable]
internal class PurchaseState : DataBasis
{
	public PurchaseState()
	{
	}

	/// <summary>
	/// Numeric result codes; the state field below is a plain int and is not cast to this enum
	/// here.
	/// </summary>
	internal enum State : int
	{
		Success = 1,
		Processed = 2,
		Expired = 3,
		Limited = 4,
		NotExist = 5,
		Different = 6,
	}

	internal readonly string id;
	internal readonly int state;
}

[Serializable]
public class UserArea : DataBasis
{
	public enum AreaState : int
	{
		Release = 0,
		Clear = 1,
		NonRelease = 2,
		New = 3,
		Max = 4,
	}

	public int area_id;
	public int state;
}

[Serializable]
public class UserData : DataBasis
{
	public enum TutorialState : int
	{
		Unfinished = 0,
		Finished = 1,
	}

	public enum UniqueYoukai : int
	{
		Nono = 0,
		Jibanyan = 1,
		Komasan = 2,
		Usapyon = 3,
	}

	public UserData()
	{
	}

	public string nickname;
	public int honorific_id;
	public int free_ymoney;
	public int bingo_point;
	public int hitodama;
	public int hitodama_recovered_at;
	public int main_unit_no;
	public int max_unit;
	public int max_youkai;
	public int max_medal;
	public int appeal_clear_count;
	public int login_days;
	public TutorialState tutorial_state;
	public int tutorial_sequence;
	public UniqueYoukai unique_youkai;
}

[Serializable]
public class UserDeliveryItem : DataBasis
{
	public UserDeliveryItem()
	{
	}

	public int id;
	public int item_id;
	public int item_count;
	public int reason_id;
	public int reason_value;
	public int state;
	public int state_changed_at;
	public int created_date;
}

[Serializable]
internal class UserDropItem : DataBasis
{
	public UserDropItem()
	{
	}

	internal readonly int item_id;
	internal readonly int item_count;
	internal readonly int music_achieve_id;
	/// <summary>
	/// Defaults to AchieveContent.None, so a drop built through the parameterless constructor
	/// reports no achievement content.
	/// </summary>
	internal readonly MusicAchieveRank music_achieve_rank;
	internal readonly AchieveContent music_achieve_content = AchieveContent.None;
}

[Serializable]
public class UserFriend : DataBasis
{
	public UserFriend()
	{
	}

	public string friend_state;
	public UserProfile user_profile;
}

[Serializable]
public class UserItem : DataBasis
{
	public UserItem()
	{
	}

	public UserItem(int itemId, int itemCount)
	{
		item_id = itemId;
		item_count = itemCount;
	}

	/// <summary>
	/// Only positive amounts are added: with a count of 5, AddCount(-2) and AddCount(0) both leave
	/// it at 5, so this method never lowers a count.
	/// </summary>
	public void AddCount(int itemCount)
	{
		if (itemCount > 0)
		{
			item_count += itemCount;
		}
	}

	public int item_id;
	public int item_count;
	public int created_at;
}

[Serializable]
public class UserMedal : DataBasis
{
	public UserMedal()
	{
	}

	public int id;
	public int user_youkai_id;
	public int medal_id;
	public int level;
	public int exp;
	public int created_at;
}

[Serializable]
public class UserMedalAlbumSection : DataBasis
{
	public UserMedalAlbumSection()
	{
	}

	public int id;
	public int user_id;
	public int medal_id;
	public int state;
}

[Serializable]
public class UserMission : DataBasis
{
	public UserMission()
	{
	}

	public int mission_id;
	public int state;
	public int conditional_count;
	public int conditional_max;
	public int achieved_times;
}

[Serializable]
public class UserMusic : DataBasis
{
	public UserMusic()
	{
	}

	public int music_id;
	public int created_at;
}

[Serializable]
public class UserMusicData : DataBasis
{
	public UserMusicData()
	{
	}

	public int music_id;
	public int music_status;
	public int release_index;
}

[Serializable]
public class UserMusicResult : DataBasis
{
	public UserMusicResult()
	{
	}

	public UserMusicResult(int musicScoreID)
	{
		music_score_id = musicScoreID;
	}

	public int music_score_id;
	public int high_score;
	public int max_combo;
	public int play_times;
	public int clear_times;
	public int rank_1_times;
	public int rank_2_times;
	public int rank_3_times;
	public int rank_4_times;
	public int cleared_at;
	public int fullcombo_at;
	public int achieved_at_1;
	public int achieved_at_2;
	public int achieved_at_3;
}

[Serializable]
public class UserMusicScore : DataBasis
{
	public UserMusicScore()
	{
	}

	public UserMusicScore(int musicScoreId, int createdAt)
	{
		music_score_id = musicScoreId;
		created_at = createdAt;
	}

	public int music_score_id;
	public int is_rhythm_clear;
	public int is_rhythm_full_combo;
	public int is_rhythm_full_hp;
	public int is_rhythm_in_artist_youkai;
	public int created_at;
	public int possession_state;
}

[Serializable]
public class UserProfile : DataBasis
{
	public UserProfile()
	{
	}

	public int user_id;
	public string identification_key;
	public string nickname;
	public int honorific_id;
	public int last_played_at;
	public UserYoukai leader_youkai;
}

[Serializable]
public class UserPurchase : DataBasis
{
	public UserPurchase()
	{
	}

	/// <summary>
	/// For purchase type 2 the id is offset by dlcId, which is already 1000 here because field
	/// initializers run before the constructor body: id 3 is stored as 1003, while type 1 keeps 3.
	/// </summary>
	public UserPurchase(int id, int purchaseType, int purchaseState)
	{
		if (purchaseType == 2)
		{
			id += dlcId;
		}
		this.id = id;
		this.purchaseType = purchaseType;
		this.purchaseState = purchaseState;
	}

	public int id;
	public int purchaseType;
	public int purchaseState;

	private readonly int dlcId = 1000;

	public bool IsDLC
	{
		get { return purchaseType == 2; }
	}

	/// <summary>
	/// Any state of 1 or above counts as purchased; 0 and negative values do not.
	/// </summary>
	public bool IsPurchased
	{
		get { return purchaseState >= 1; }
	}
}

[Serializable]
public class UserPurchaseLog : DataBasis
{
	public UserPurchaseLog()
	{
	}

	public UserPurchaseLog(int id, string transactionID, DateTime purchasedDateTime)
	{
		this.id = id;
		transaction_id = transactionID;
		purchased_at = purchasedDateTime;
		// New log entries always start unregistered.
		registered = false;
	}

	public int id;
	public string transaction_id;
	public DateTime purchased_at;
	public bool registered;
}

[Serializable]
public class UserStage : DataBasis
{
	public UserStage()
	{
	}

	public UserStage(int stageId, int state, int[] audienceYoukaiIds, int[] audienceYoukaiLevels, int isAchieved1, int isAchieved2, int isAchieved3)
	{
		stage_id = stageId;
		this.state = state;
		audience_youkai_ids = audienceYoukaiIds;
		audience_youkai_levels = audienceYoukaiLevels;
		is_achieved_1 = isAchieved1;
		is_achieved_2 = isAchieved2;
		is_achieved_3 = isAchieved3;
	}

	public int stage_id;
	public int state;
	public int[] audience_youkai_ids;
	public int[] audience_youkai_levels;
	public int is_achieved_1;
	public int is_achieved_2;
	public int is_achieved_3;
	public int is_full_combo;
	public int is_full_hp;
	public int is_in_artist_youkai;
	public int is_secret_unlock_1;
	public int is_secret_unlock_2;
	public int is_secret_unlock_3;

	public enum StageState : int
	{
		Release = 0,
		Clear = 1,
		NonRelease = 2,
		NewAnim = 3,
		NonMusicAnim = 4,
		NonMusicAnimEnd = 5,
		GetMusicAnim = 6,
		Max = 7,
	}
}

[Serializable]
public class UserTutorial : DataBasis
{
	public UserTutorial()
	{
	}

	/// <summary>
	/// The TutorialID value is cast straight to an index, so any ID outside 0 to 23 throws
	/// IndexOutOfRangeException here and in SetIsExecuted.
	/// </summary>
	internal bool GetIsExecuted(TutorialID id)
	{
		return IsExecuteds[(int)id];
	}

	internal void SetIsExecuted(TutorialID id, bool isExecuted)
	{
		IsExecuteds[(int)id] = isExecuted;
	}

	/// <summary>
	/// One flag per tutorial, indexed by the numeric value of TutorialID.
	/// </summary>
	public bool[] IsExecuteds = new bool[24];
}

[Serializable]
public class UserUnit : DataBasis
{
	public UserUnit()
	{
	}

	/// <summary>
	/// ユニット内の並び（user_youkai_ids の添字）
	/// </summary>
	public enum UnitArrange : int
	{
		Center = 0,		// 前衛
	}

	public UserUnit(int unitNo, string unitName, int[] userYoukaiIds)
	{
		unit_no = unitNo;
		name = unitName;
		user_youkai_ids = userYoukaiIds;
	}

	public int unit_no;
	public string name;
	public int[] user_youkai_ids;
}

[Serializable]
public class UserYoukai : DataBasis
{
	public UserYoukai()
	{
	}

	public UserYoukai(int id, int youkaiId, int isLocked, int level, int appealLevel, int skillLevel, int performance, int technique, int hp, int agility, int defense, int exp, int[] userMedalIds, int instrument, int[] isInstruments)
	{
		this.id = id;
		youkai_id = youkaiId;
		is_locked = isLocked;
		this.level = level;
		appeal_level = appealLevel;
		skill_level = skillLevel;
		this.performance = performance;
		this.technique = technique;
		this.hp = hp;
		this.agility = agility;
		this.defense = defense;
		this.exp = exp;
		user_medal_ids = userMedalIds;
		this.instrument = instrument;
		is_instruments = isInstruments;
		// Records built through this constructor start as not removed, with created_at 1 and
		// possession_state 1.
		removed_at = 0;
		created_at = 1;
		possession_state = 1;
	}

	/// <summary>
	/// With no array yet, a default of five slots with only the first set is created before the
	/// requested slot is marked. On a fresh youkai, SetInstrument(2) gives {1,0,1,0,0}. Indexes at
	/// or past the array length are ignored, but a negative index throws.
	/// </summary>
	public void SetInstrument(int instrumentNum)
	{
		if (is_instruments == null || is_instruments.Length <= 0)
		{
			is_instruments = new int[] { 1, 0, 0, 0, 0 };
		}
		if (instrumentNum < is_instruments.Length)
		{
			is_instruments[instrumentNum] = 1;
		}
	}

	[SerializeField]
	public int id;
	[SerializeField]
	public int youkai_id;
	[SerializeField]
	public int is_locked;
	[SerializeField]
	public int level;
	[SerializeField]
	public int appeal_level;
	[SerializeField]
	public int skill_level;
	[SerializeField]
	public int performance;
	[SerializeField]
	public int technique;
	[SerializeField]
	public int hp;
	[SerializeField]
	public int agility;
	[SerializeField]
	public int defense;
	[SerializeField]
	public int exp;
	[SerializeField]
	public int[] user_medal_ids;
	[SerializeField]
	public int instrument;
	[SerializeField]
	public int[] is_instruments;
	[SerializeField]
	public int removed_at;

	public int created_at;

	public int possession_state;
}

public class DialogBaseWebView : DialogBase
{
	/// <summary>
	/// The callback is held until OnPostprocessOpen runs. StartDialog passes controller.Init, so
	/// the web view is not built or positioned while the open animation plays.
	/// </summary>
	public void Init(Action callBack, WebViewController controller)
	{
		CallBack = callBack;
		Controller = controller;
		StartCoroutine(Open(false, null));
	}

	public override void OnPostprocessOpen()
	{
		if (CallBack != null)
		{
			CallBack();
		}
	}

	private void Update()
	{
		// The back key acts as a tap on the close button, but only while the controller is not
		// opening or closing. This keeps the tap from reaching OnCloseWebView mid-animation.
		if (cTouchUtil.IsBackKeyDown() && CloseButton != null && !Controller.IsMotion())
		{
			cTouchUtil.EmulateTapButton(CloseButton);
		}
	}

	[SerializeField]
	private Button CloseButton;
	private WebViewController Controller;
	private Action CallBack;
}

public class DialogInformationWebView : DialogViewBase
{
	public DialogInformationWebView()
	{
	}

	/// <summary>
	/// Sets the dialog title and stores the action run by the no button.
	/// </summary>
	public void Init(string title, Action callbackOnClickNo)
	{
		SetTitle(title);
		PressNoCallback = callbackOnClickNo;
	}
}


public class WebView : MonoBehaviour
{
	public WebView()
	{
	}

	internal string Url
	{
		get { return __Url; }
		set { __Url = value; }
	}

	internal bool IsClose
	{
		get { return m_IsClose; }
	}

	/// <summary>
	/// Loads the WebView prefab from Resources and returns its component; the native view itself is
	/// created later in DoInit.
	/// </summary>
	internal static WebView Create()
	{
		GameObject webViewObject = Object.Instantiate(Resources.Load("Prefabs/CommonUI/WebView")) as GameObject;
		return webViewObject.GetComponent<WebView>();
	}

	private void Start()
	{
	}

	/// <summary>
	/// The native view lives on its own new GameObject, separate from this component's object, and
	/// every message it reports goes to CallbackMessage. Margins are pixel insets from each screen
	/// edge. On platforms not listed, no page is loaded, but m_IsStart is still set.
	/// </summary>
	internal IEnumerator DoInit(string _url, int left, int top, int right, int bottom)
	{
		Url = _url;
		m_WebViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		m_WebViewObject.Init(msg => CallbackMessage(msg), false, string.Empty, null, null, false);
		m_WebViewObject.SetMargins(left, top, right, bottom);
		m_WebViewObject.SetVisibility(true);
		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				m_WebViewObject.LoadURL(Url);
				// Outside Android, a script is injected after page load that defines
				// window.Unity.call. It sends a message by briefly inserting an iframe whose src
				// is "unity:" plus the message, then removing it at once.
				if (Application.platform != RuntimePlatform.Android)
				{
					m_WebViewObject.EvaluateJS("window.addEventListener('load', function() {\twindow.Unity = {\t\tcall:function(msg) {\t\t\tvar iframe = document.createElement('IFRAME');\t\t\tiframe.setAttribute('src', 'unity:' + msg);\t\t\tdocument.documentElement.appendChild(iframe);\t\t\tiframe.parentNode.removeChild(iframe);\t\t\tiframe = null;\t\t}\t}}, false);");
				}
				break;
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
				// Web player builds escape only spaces before loading, and page messages are
				// relayed through the parent page's unityWebView.sendMessage instead of an iframe.
				m_WebViewObject.LoadURL(Url.Replace(" ", "%20"));
				m_WebViewObject.EvaluateJS("parent.$(function() {\twindow.Unity = {\t\tcall:function(msg) {\t\t\tparent.unityWebView.sendMessage('WebViewObject', msg)\t\t}\t};});");
				break;
		}
		m_IsStart = true;
		yield break;
	}

	/// <summary>
	/// Ignored until DoInit has finished, so a close tap during setup does nothing.
	/// </summary>
	public void OnClickClose()
	{
		Debug.Log("ClickClose");
		if (m_IsStart)
		{
			m_IsClose = true;
		}
	}

	/// <summary>
	/// Clearing the flag first means only a close requested after this coroutine begins will end
	/// the wait. It polls once per frame and waits one more frame before tearing down.
	/// </summary>
	internal IEnumerator CoWaitClose()
	{
		m_IsClose = false;
		while (!m_IsClose)
		{
			yield return 0;
		}
		yield return 0;
		// If a native view exists, it is hidden and destroyed and this WebView's object is kept.
		// If none exists, this component's own GameObject is destroyed instead.
		if (m_WebViewObject != null)
		{
			m_WebViewObject.SetVisibility(false);
			Object.DestroyObject(m_WebViewObject.gameObject);
			m_WebViewObject = null;
		}
		else
		{
			Object.DestroyObject(gameObject);
		}
	}

	public void GoBack()
	{
		m_WebViewObject.GoBack();
	}

	/// <summary>
	/// Messages from the page are treated as URLs and opened outside the app; null or empty
	/// messages are dropped.
	/// </summary>
	private void CallbackMessage(string msg)
	{
		Debug.Log("msgの中身は:" + msg);
		if (string.IsNullOrEmpty(msg))
		{
			return;
		}
		Application.OpenURL(msg);
	}

	private WebViewObject m_WebViewObject;
	private bool m_IsStart;
	private bool m_IsClose;

	private string __Url;
}

public class WebViewController : MonoBehaviour
{
	/// <summary>
	/// When isInfo is set and UserDataManager reports GetIsShowInfo as true, nothing is
	/// instantiated and callers receive null. Otherwise the large prefab is used. IsDialogOpening
	/// stays true until Dialog.Open's completion callback, so close and back actions are blocked
	/// during the animation.
	/// </summary>
	public static WebViewController StartDialog(string url, string title, bool isInfo, Action callback = null)
	{
		if (isInfo && Singleton<UserDataManager>.Instance.GetIsShowInfo())
		{
			return null;
		}
		GameObject prefab = (GameObject)Resources.Load(PrefabLargePath);
		GameObject instance = Object.Instantiate<GameObject>(prefab);
		WebViewController controller = instance.GetComponent<WebViewController>();
		controller.TitleText.text = title;
		controller.DialogBaseWebView = controller.GetComponentInChildren<DialogBaseWebView>();
		controller.DialogBaseWebView.Init(() => controller.Init(url, isInfo, callback), controller);
		controller.SetDialogOpening(true);
		controller.StartCoroutine(controller.Dialog.Open(false, () => controller.SetDialogOpening(false)));
		return controller;
	}

	public void Init(string url, bool isInfo, Action callback)
	{
		WebViewEndCallback = callback;
		// The checkbox row is shown only for info dialogs. The same GetIsShowInfo test is repeated
		// here because this runs later, after the open animation.
		CheckBoxBase.SetActive(isInfo);
		if (isInfo && Singleton<UserDataManager>.Instance.GetIsShowInfo())
		{
			return;
		}
		// Each margin scales half the screen by how far the dialog corner falls short of the
		// matching canvas corner, in local units. Note that Screen.width / 2 is integer division.
		// Example: width 1080, dialog corner x -400 under a parent at 0, canvas corner x -540:
		// left = 540 * (1 - 400/540) = 140 pixels.
		int left = (int)(Screen.width / 2 * (1f - (DialogBottomLeft.transform.localPosition.x + DialogBottomLeft.transform.parent.localPosition.x) / CanvasBottomLeft.transform.localPosition.x));
		int top = (int)(Screen.height / 2 * (1f - (DialogUpperRight.transform.localPosition.y + DialogUpperRight.transform.parent.localPosition.y) / CanvasUpperRight.transform.localPosition.y));
		int right = (int)(Screen.width / 2 * (1f - (DialogUpperRight.transform.localPosition.x + DialogUpperRight.transform.parent.localPosition.x) / CanvasUpperRight.transform.localPosition.x));
		int bottom = (int)(Screen.height / 2 * (1f - (DialogBottomLeft.transform.localPosition.y + DialogBottomLeft.transform.parent.localPosition.y) / CanvasBottomLeft.transform.localPosition.y));
		// Both flags are reset so IsUse reports busy from here until CoWebView's completion sets
		// IsEnd.
		IsStart = false;
		IsEnd = false;
		StartCoroutine(CoWebView(url, left, top, right, bottom, () =>
		{
			IsEnd = true;
			Debug.Log("webView transmission finish");
		}));
	}

	/// <summary>
	/// Runs strictly in order: create the WebView, wait for DoInit, mark started and hide
	/// ButtonGreyScale, wait for CoWaitClose, then report completion through apiFinished.
	/// </summary>
	private IEnumerator CoWebView(string _url, int left, int top, int right, int bottom, ApiFinishedCallback apiFinished)
	{
		WebViewPrefab = WebView.Create();
		yield return StartCoroutine(WebViewPrefab.DoInit(_url, left, top, right, bottom));
		IsStart = true;
		ButtonGreyScale.SetActive(false);
		yield return StartCoroutine(WebViewPrefab.CoWaitClose());
		if (apiFinished != null)
		{
			apiFinished();
		}
	}

	/// <summary>
	/// Returns true while any flag shows the dialog active. Because IsEnd is false from Init until
	/// CoWaitClose finishes, a fresh controller counts as in use.
	/// </summary>
	public bool IsUse()
	{
		return IsStart || !IsEnd || IsDialogOpening || IsDialogClosing;
	}

	public void OnCloseWebView()
	{
		// Closing is refused before the page has started, after it has ended, and while the dialog
		// is animating.
		if (!IsStart || IsEnd || IsDialogOpening || IsDialogClosing)
		{
			return;
		}
		// The caller's callback runs first, then the WebView is closed and destroyed, and only
		// then does the dialog close. Its completion destroys this controller's GameObject, so no
		// method on it should be called afterwards.
		if (WebViewEndCallback != null)
		{
			WebViewEndCallback();
		}
		if (WebViewPrefab != null)
		{
			WebViewPrefab.OnClickClose();
			Object.Destroy(WebViewPrefab.gameObject);
		}
		IsDialogClosing = true;
		StartCoroutine(Dialog.Close(() =>
		{
			IsDialogClosing = false;
			Object.Destroy(gameObject);
		}));
	}

	public void OnBack()
	{
		if (WebViewPrefab != null)
		{
			WebViewPrefab.GoBack();
		}
	}

	/// <summary>
	/// Flips the check mark and stores its new active state through UserDataManager.SetIsShowInfo.
	/// </summary>
	public void OnCheckBox()
	{
		Check.SetActive(!Check.activeSelf);
		Singleton<UserDataManager>.Instance.SetIsShowInfo(Check.activeSelf);
	}

	public void SetDialogOpening(bool isOpening)
	{
		IsDialogOpening = isOpening;
	}

	/// <summary>
	/// DialogBaseWebView reads this to ignore the back key during the open or close animation.
	/// </summary>
	public bool IsMotion()
	{
		return IsDialogOpening || IsDialogClosing;
	}

	[SerializeField]
	private DialogBase Dialog;
	[SerializeField]
	private GameObject DialogBottomLeft;
	[SerializeField]
	private GameObject DialogUpperRight;
	[SerializeField]
	private GameObject CanvasBottomLeft;
	[SerializeField]
	private GameObject CanvasUpperRight;
	[SerializeField]
	public Text TitleText;
	[SerializeField]
	private GameObject CheckBoxBase;
	[SerializeField]
	private GameObject Check;
	[SerializeField]
	private GameObject ButtonGreyScale;

	private static readonly string PrefabPath = "Prefabs/CommonUI/WebViewDialogController";
	private static readonly string PrefabLargePath = "Prefabs/CommonUI/WebViewDialogLargeController";
	private bool IsStart;
	private bool IsEnd;
	private WebView WebViewPrefab;
	private Action WebViewEndCallback;
	private DialogBaseWebView DialogBaseWebView;
	private bool IsDialogOpening;
	private bool IsDialogClosing;

	/// <summary>
	/// Invoked by CoWebView with no arguments once the WebView has closed.
	/// </summary>
	internal delegate void ApiFinishedCallback();
}

public class HomeCameraController : MonoBehaviour
{
	private void Awake()
	{
		InitRotation = transform.localRotation;
		IsButtonDown = false;
		CurrentRotationX = 0f;
		CurrentRotationY = 0f;
	}

	private void Update()
	{
		// Camera input is skipped entirely while a scene change or loading is in progress, or
		// while ScriptManager has not finished.
		if (Singleton<GameSceneManager>.Instance.IsChangingScene || Singleton<Loading>.Instance.IsLoading || !Singleton<ScriptManager>.Instance.IsFinished())
		{
			return;
		}
		RotateCamera();
		OnClickYoukai();
	}

	/// <summary>
	/// A drag cannot begin over UI, but one already in progress keeps going over UI. It starts when
	/// exactly one touch moves. Any other touch count ends it and zeroes the rotation. That reset
	/// happens before StartRotateCamera, so IsButtonDown is true only when touch 0 exists.
	/// </summary>
	private void RotateCamera()
	{
		if (IsPointerOverGameObject() && !IsButtonDown)
		{
			return;
		}
		if (Input.touchCount == 1 && !IsButtonDown)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				IsButtonDown = true;
			}
		}
		if (Input.touchCount != 1)
		{
			IsButtonDown = false;
			CurrentRotationX = 0f;
			CurrentRotationY = 0f;
		}
		StartRotateCamera();
	}

	private void StartRotateCamera()
	{
		if (IsButtonDown)
		{
			// The finger delta is scaled by 1.25 and rounded to one decimal, and values that
			// rounded up are lowered by 0.05. For example, 3.77 rounds to 3.8 and becomes 3.75,
			// while 3.72 becomes 3.7 and stays. The result is then made frame-rate independent
			// with Time.deltaTime.
			double deltaX = Input.GetTouch(0).deltaPosition.x * 1.25;
			double deltaY = Input.GetTouch(0).deltaPosition.y * 1.25;
			double roundedX = Math.Round(deltaX, 1);
			double roundedY = Math.Round(deltaY, 1);
			if (deltaX < roundedX)
			{
				roundedX -= 0.05;
			}
			if (deltaY < roundedY)
			{
				roundedY -= 0.05;
			}
			CurrentRotationY = (float)roundedX * Time.deltaTime;
			CurrentRotationX = (float)roundedY * Time.deltaTime;
			// Horizontal finger motion turns yaw, and vertical motion turns pitch with the sign
			// inverted.
			transform.localEulerAngles += new Vector3(-CurrentRotationX, CurrentRotationY, 0f);
			float angleY = transform.localEulerAngles.y;
			// Euler yaw lies in 0 to 360, so the allowed band is 340 to 20 across zero. A yaw that
			// lands inside the forbidden middle snaps to whichever edge it crossed. For example,
			// 21 while turning right becomes 20, and 339 while turning left becomes 340.
			if (angleY > MaxCameraAngleY && angleY < FullAngle - MaxCameraAngleY && CurrentRotationY > 0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, MaxCameraAngleY, 0f);
			}
			else if (angleY < FullAngle - MaxCameraAngleY && angleY > MaxCameraAngleY && CurrentRotationY < 0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, FullAngle - MaxCameraAngleY, 0f);
			}
			float angleX = transform.localEulerAngles.x;
			// Pitch is limited to MaxCameraAngleX either side of InitCameraAngleX. With the
			// defaults, the band runs from 355.764 to 15.764 across zero. Pitching down past it
			// snaps to 355.764, and pitching up past it snaps to 15.764.
			if (angleX > InitCameraAngleX + MaxCameraAngleX && angleX < FullAngle + InitCameraAngleX - MaxCameraAngleX && CurrentRotationX > 0f)
			{
				transform.localEulerAngles = new Vector3(FullAngle - MaxCameraAngleX + InitCameraAngleX, transform.localEulerAngles.y, 0f);
			}
			else if (angleX > InitCameraAngleX + MaxCameraAngleX && angleX < FullAngle + InitCameraAngleX - MaxCameraAngleX && CurrentRotationX < 0f)
			{
				transform.localEulerAngles = new Vector3(MaxCameraAngleX + InitCameraAngleX, transform.localEulerAngles.y, 0f);
			}
		}
	}

	private void OnClickYoukai()
	{
		if (IsPointerOverGameObject())
		{
			return;
		}
		// Only the first touch's Began phase counts as a tap. A ray from the main camera through
		// that point hands the hit collider's HomeYoukaiAnimController a tap action.
		if (!Home.IsChangeScene && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					HomeYoukaiAnimController youkaiAnim = hit.collider.GetComponent<HomeYoukaiAnimController>();
					youkaiAnim.StartTapAction();
				}
			}
		}
	}

	/// <summary>
	/// The no-argument check covers the mouse pointer, and the loop then tests every active touch
	/// by its fingerId. Any hit on a UI object returns true; with no EventSystem, the result is
	/// false.
	/// </summary>
	public bool IsPointerOverGameObject()
	{
		EventSystem eventSystem = EventSystem.current;
		if (eventSystem != null)
		{
			if (eventSystem.IsPointerOverGameObject())
			{
				return true;
			}
			for (int i = 0; i < Input.touches.Length; i++)
			{
				if (eventSystem.IsPointerOverGameObject(Input.touches[i].fingerId))
				{
					return true;
				}
			}
		}
		return false;
	}

	[SerializeField]
	private HomeController Home;

	private const float ActualSensitivityX = 1.25f;
	private const float ActualSensitivityY = 1.25f;
	private bool IsButtonDown;
	private float CurrentRotationX;
	private float CurrentRotationY;
	private Quaternion InitRotation;
	private float SensitivityX = 20f;
	private float SensitivityY = 20f;
	private Vector3 DragStartPos = Vector3.zero;
	private Vector3 DragEndPos = Vector3.zero;
	/// <summary>
	/// Pitch limit in degrees either side of InitCameraAngleX.
	/// </summary>
	[SerializeField]
	private float MaxCameraAngleX = 10f;
	/// <summary>
	/// Yaw limit in degrees either side of zero.
	/// </summary>
	[SerializeField]
	private float MaxCameraAngleY = 20f;
	private readonly float FullAngle = 360f;
	[SerializeField]
	private float InitCameraAngleX = 5.764f;
}
