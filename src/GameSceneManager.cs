/*
 * Drives scene changes as one coroutine: fade out, let the current SceneBase finish, unload unused
 * assets and collect garbage, load the next scene, refresh the header, wait for the new SceneBase
 * to be ready, fade in, update the scene names and save user data. Each fade step sets
 * FadeScreenRunning first and waits for the FadeScreenFinish callback to clear it.
 * SceneDeliveryData reaches the next scene through DeliveryData and also decides where
 * back-navigation from the menu returns.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries data from one scene to the next; both previous-scene fields default to Home.
/// </summary>
public class SceneDeliveryData
{
	public bool IsMenuSceneChange;

	public bool IsOpenMenu;

	public GameSceneName PrevSceneNameForMenu = GameSceneName.Home;

	public GameSceneName PrevSceneName = GameSceneName.Home;
}

public class GameSceneManager : Singleton<GameSceneManager>
{
	[SerializeField]
	private FadeScreen FadeController;

	[SerializeField]
	private float FadeTime;

	public GameSceneName PrevSceneNameForMenu = GameSceneName.Home;

	/// <summary>
	/// True from the start of a change until the new scene has loaded; IsLoading also reports
	/// AddSceneLoading.
	/// </summary>
	private bool ChangeSceneLoading;

	private bool AddSceneLoading;

	private bool FadeScreenRunning;

	private readonly bool SceneCacheFlag = true;

	private readonly bool GarbageCollectionFlag = true;

	private string MainSceneObjectName;

	private SceneBase MainSceneBase;

	[SerializeField]
	private GameObject SplashObject;

	private readonly float WaitSplashTime = 2f;

	public SceneDeliveryData DeliveryData
	{
		get;
		private set;
	}

	public MusicSelectDelivery MusicSelectDeliveryData
	{
		get;
		set;
	}

	public GameSceneName PrevSceneName
	{
		get;
		private set;
	}

	public GameSceneName CurrentSceneName
	{
		get;
		private set;
	}

	public GameSceneName CurrentSceneNamePrev
	{
		get;
		private set;
	}

	public bool IsChangingScene
	{
		get;
		private set;
	}

	private void Start()
	{
		MainSceneObjectName = SceneManager.GetActiveScene().name;
		// Records the scene already open at startup, so the first change can set PrevSceneName and
		// call OnEnd on it.
		MainSceneBase = UnityEngine.Object.FindObjectOfType<SceneBase>();
	}

	public bool IsLoading()
	{
		return ChangeSceneLoading || AddSceneLoading;
	}

	public GameSceneName GetActiveScene()
	{
		return GetGameSceneName(SceneManager.GetActiveScene().name);
	}

	public bool IsFadeFinished()
	{
		return !FadeScreenRunning;
	}

	public void ChangeScene(GameSceneName nextSceneName, SceneDeliveryData delivery = null, bool cacheOn = true, bool fadeOn = true, bool asyncLoad = true, bool fadeWhisper = false, bool forceBgInvisible = false)
	{
		IsChangingScene = true;
		// Replaced on every change, so a null argument clears the previous scene's delivery data.
		DeliveryData = delivery;
		StartCoroutine(ChangeSceneAsync(nextSceneName, cacheOn, fadeOn, asyncLoad, fadeWhisper, forceBgInvisible));
	}

	public void FadeScreenFinish()
	{
		FadeScreenRunning = false;
	}

  private IEnumerator ChangeSceneAsync(GameSceneName nextSceneName, bool cacheOn, bool fadeOn, bool asyncLoad, bool fadeWhisper, bool forceBgInvisible)
  {
    // The two live scenes skip all header handling: the header is torn down here and is neither
    // reset nor rebuilt below.
    bool isInGame = nextSceneName == GameSceneName.LiveRhythm || nextSceneName == GameSceneName.LiveBattle;
    if (isInGame)
    {
      Singleton<HeaderManager>.Instance.Destroy();
      Singleton<HeaderManager>.Instance.Clear();
    }
    string nextScene = nextSceneName.ToString();
    this.IsChangingScene = true;
    // PrevSceneName becomes the scene being left, taken from the name of the last loaded scene.
    if (!string.IsNullOrEmpty(this.MainSceneObjectName))
      this.PrevSceneName = this.GetGameSceneName(this.MainSceneObjectName);
    this.ChangeSceneLoading = true;
    this.FadeScreenRunning = false;
    if (fadeOn)
    {
      this.FadeScreenRunning = true;
      if (fadeWhisper)
        this.FadeController.FadeOutOfWhisper(this.FadeTime, new System.Action(this.FadeScreenFinish));
      else
        this.FadeController.FadeOut(this.FadeTime, new System.Action(this.FadeScreenFinish), false);
      // The change waits here until the fade-out calls FadeScreenFinish.
      while (this.FadeScreenRunning)
        yield return false;
    }
    if (forceBgInvisible)
      Singleton<ScriptManager>.Instance.SetBgImageActive(false);
    if (this.MainSceneBase)
    {
      if (!isInGame)
      {
        Singleton<HeaderManager>.Instance.ResetMenu();
        Singleton<HeaderManager>.Instance.SetIsActiveHeader(false);
      }
      // The outgoing scene's cleanup runs to completion before assets are unloaded.
      yield return this.StartCoroutine(this.MainSceneBase.OnEnd(nextScene));
    }
    if (this.GarbageCollectionFlag)
    {
      // Unloading and garbage collection run between the old scene's end and the new load.
      AsyncOperation async = Resources.UnloadUnusedAssets();
      yield return async;
      System.GC.Collect();
    }
    if (asyncLoad)
    {
      AsyncOperation async = SceneManager.LoadSceneAsync(nextScene);
      yield return async;
    }
    else
      SceneManager.LoadScene(nextScene);
    this.MainSceneObjectName = nextScene;
    // Looked up again after the load, so the later steps and the next change use the new scene's
    // SceneBase.
    this.MainSceneBase = UnityEngine.Object.FindObjectOfType<SceneBase>();
    this.ChangeSceneLoading = false;
    Debug.Log("Scene Change : " + nextScene);
    while (this.AddSceneLoading)
      yield return false;
    if (!isInGame)
      Singleton<HeaderManager>.Instance.ChangeHeader();
    this.FadeScreenRunning = false;
    if (fadeOn)
    {
      if (this.MainSceneBase)
      {
        // Fade-in waits until the new scene reports ready; with no SceneBase it starts at once.
        while (!this.MainSceneBase.IsReadyScene)
          yield return null;
      }
      this.FadeScreenRunning = true;
      if (fadeWhisper)
        this.FadeController.FadeInOfWhisper(this.FadeTime, new System.Action(this.FadeScreenFinish));
      else
        this.FadeController.FadeIn(this.FadeTime, new System.Action(this.FadeScreenFinish), false);
      while (this.FadeScreenRunning)
        yield return false;
    }
    // The names update only after fade-in, so CurrentSceneName reports the old scene for the whole
    // change.
    this.CurrentSceneNamePrev = this.CurrentSceneName;
    this.CurrentSceneName = this.GetGameSceneName(this.MainSceneObjectName);
    this.IsChangingScene = false;
    // User data is saved after every completed change.
    Singleton<UserDataManager>.Instance.Save();
    yield return true;
  }

	private GameSceneName GetGameSceneName(string strScene)
	{
		// Unknown names fall back to Title after logging an error.
		GameSceneName result = GameSceneName.Title;
		try
		{
			result = (GameSceneName)Enum.Parse(typeof(GameSceneName), strScene);
		}
		catch (ArgumentException)
		{
			Debug.LogError("Error : GameSceneが見つかりません。[" + strScene + "]");
		}
		return result;
	}

	public void FadeIn(float time, Action onFinishCallback, bool isWhite = false)
	{
		FadeController.FadeIn(time, onFinishCallback, isWhite);
	}

	public void FadeOut(float time, Action onFinishCallback, bool isWhite = false)
	{
		FadeController.FadeOut(time, onFinishCallback, isWhite);
	}

  public GameSceneName GetPrevSceneName(bool isMenu = true)
  {
    if (isMenu)
    {
      // The stored menu scene is returned only once, because both markers are reset to their
      // defaults. For example, after SetPrevSceneNameForMenu(X), with delivery data whose
      // PrevSceneNameForMenu is not Menu, the first call returns X and the second returns Home.
      if (this.DeliveryData != null && this.DeliveryData.PrevSceneNameForMenu != GameSceneName.Menu && this.PrevSceneNameForMenu != GameSceneName.Home)
      {
        GameSceneName sceneNameForMenu = this.PrevSceneNameForMenu;
        this.DeliveryData.PrevSceneNameForMenu = GameSceneName.Menu;
        this.PrevSceneNameForMenu = GameSceneName.Home;
        return sceneNameForMenu;
      }
    }
    else if (this.DeliveryData != null)
      return this.PrevSceneName;
    return GameSceneName.Home;
  }

  public void SetPrevSceneNameForMenu(GameSceneName sceneName)
  {
    this.PrevSceneNameForMenu = sceneName;
  }

	public void ChangePreSceneAndOpenMenu()
	{
		if (Singleton<GameSceneManager>.Instance.DeliveryData == null)
		{
			// With no delivery data, GetPrevSceneName falls through to Home.
			Singleton<GameSceneManager>.Instance.ChangeScene(Singleton<GameSceneManager>.Instance.GetPrevSceneName(), null, false);
		}
		else if (Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange)
		{
			SceneDeliveryData deliveryData = new SceneDeliveryData();
			if (DeliveryData.PrevSceneName != GameSceneName.Home)
			{
				deliveryData.IsMenuSceneChange = Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange;
				deliveryData.IsOpenMenu = Singleton<GameSceneManager>.Instance.DeliveryData.IsOpenMenu;
				// Copies both menu flags into fresh delivery data and goes to the scene named by
				// the old data.
				Singleton<GameSceneManager>.Instance.ChangeScene(DeliveryData.PrevSceneName, deliveryData, false);
			}
			else
			{
				deliveryData.IsMenuSceneChange = false;
				// When the old previous scene is Home, the menu is opened and the menu-change flag
				// is cleared.
				deliveryData.IsOpenMenu = true;
				// GetPrevSceneName runs as an argument before ChangeScene replaces DeliveryData,
				// so it still reads the old delivery data.
				Singleton<GameSceneManager>.Instance.ChangeScene(Singleton<GameSceneManager>.Instance.GetPrevSceneName(), deliveryData, false);
			}
		}
		else
		{
			Singleton<GameSceneManager>.Instance.ChangeScene(Singleton<GameSceneManager>.Instance.GetPrevSceneName(), null, false);
		}
	}

	public IEnumerator StartShowSplash()
	{
		// Shown only once per run: the GameManager flag stops later calls, and the splash object
		// is destroyed after the 2 s wait.
		if (!Singleton<GameManager>.Instance.IsSplashShowed)
		{
			yield return new WaitForSeconds(WaitSplashTime);
			SplashObject.SetActive(false);
			Singleton<GameManager>.Instance.IsSplashShowed = true;
			UnityEngine.Object.Destroy(SplashObject);
			SplashObject = null;
		}
	}
}
