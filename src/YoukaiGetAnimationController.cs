/*
 * Plays the yokai or medal acquisition effect by activating a mission controller, pointing its
 * canvases at a camera and starting its Init coroutine. A second coroutine polls the effect canvas
 * until it deactivates, then restores the camera state and runs the end callback; in loop mode it
 * only runs the callback. Other methods adjust canvas and particle sorting orders and route the
 * skip button to a stored callback.
 */
using UnityEngine;
using System.Collections;

public class YoukaiGetAnimationController : MonoBehaviour
{
	[SerializeField] private MissionGetYoukaiController GetYoukaiController = null;
	[SerializeField] private MissionGetMedalController GetMedalController = null;
	[SerializeField] private Canvas YokaiGetEffectCanvas = null;
	[SerializeField] private Canvas YokaiGetSceneCanvas = null;
	[SerializeField] private Canvas YokaiGetSceneBgCanvas = null;
	[SerializeField] private Canvas YokaiGetSceneFadeCanvas = null;
	[SerializeField] private Canvas MedalGetEffectCanvas = null;
	[SerializeField] private Canvas MedalGetSceneCanvas = null;

	[SerializeField] private ParticleSystem[] SyurikenEffectObjects = null;
	[SerializeField] private MissionYokaiGetEffectController CurrentMissionYokaiGetEffectController = null;

    [SerializeField] private GameObject SkipButton = null;
    /// <summary>
    /// Set only when Init receives a skip callback; OnClickSkip does nothing while it is null.
    /// </summary>
    private System.Action SkipCallBack;

    /// <summary>
    /// Camera-swap form: the main camera is switched off and animationCamera renders until the
    /// effect ends. animationCamera must not be null; mainCamera may be null.
    /// </summary>
    public void Init(int youkaiId, Camera mainCamera, Camera animationCamera, System.Action closeStartCallback = null, bool isLoop = false, int level = 1, System.Action animationEndCallback = null, System.Action skipCallBack = null)
	{
		if (mainCamera != null) mainCamera.enabled = false;
		animationCamera.enabled = true;

        // All four yokai canvases must render through animationCamera, because mainCamera is
        // disabled above.
        YokaiGetEffectCanvas.worldCamera = animationCamera;
		YokaiGetSceneCanvas.worldCamera = animationCamera;
		YokaiGetSceneBgCanvas.worldCamera = animationCamera;
		YokaiGetSceneFadeCanvas.worldCamera = animationCamera;
		GetYoukaiController.gameObject.SetActive(true);
		StartCoroutine(GetYoukaiController.Init(youkaiId, level, () => { 
			if(closeStartCallback != null) closeStartCallback();
		}));
		if(!isLoop)
		{
			// Cameras are swapped back only on this path. In loop mode, CoWaitEnd leaves
			// animationCamera enabled and mainCamera off, and just runs the callback.
			StartCoroutine(ChangeCamera(mainCamera, animationCamera, false, animationEndCallback));
		}
		else
		{
			StartCoroutine(CoWaitEnd(animationEndCallback));
		}
        if(skipCallBack != null)
        {
            SkipCallBack = skipCallBack;
            SkipButton.SetActive(true);
        }

	}

	/// <summary>
	/// Single-camera form: every canvas uses mainCamera, and isMedal picks the medal controller
	/// instead of the yokai one. fadeOutCallBack goes only to the yokai controller.
	/// </summary>
	public void Init(int Id, Camera mainCamera, bool isMedal, System.Action missionListUpdateCallBack, int level = 1, System.Action fadeOutCallBack = null)
	{
		if (!isMedal) {
			YokaiGetEffectCanvas.worldCamera = mainCamera;
			YokaiGetSceneCanvas.worldCamera = mainCamera;
			YokaiGetSceneBgCanvas.worldCamera = mainCamera;
			YokaiGetSceneFadeCanvas.worldCamera = mainCamera;
			GetYoukaiController.gameObject.SetActive(true);
            StartCoroutine(GetYoukaiController.Init(Id, level, () => {
				if(missionListUpdateCallBack != null) missionListUpdateCallBack();
			} , fadeOutCallBack));
		} else {
			MedalGetEffectCanvas.worldCamera = mainCamera;
			MedalGetSceneCanvas.worldCamera = mainCamera;
			GetMedalController.gameObject.SetActive(true);
			StartCoroutine(GetMedalController.Init(Id, () => {
				if(missionListUpdateCallBack != null) missionListUpdateCallBack();
			} ));
		}
			StartCoroutine(ChangeCamera(mainCamera));

	}

	private IEnumerator ChangeCamera(Camera mainCamera, Camera animationCamera = null, bool isMedal = false, System.Action endCallback = null)
	{
		if (!isMedal) {
			// Polls once per frame until the effect canvas leaves the hierarchy; while it stays
			// active, the camera and callback steps never run.
			while (YokaiGetEffectCanvas.gameObject.activeInHierarchy) {
				yield return null;		
			}
		} else {
			while (MedalGetEffectCanvas.gameObject.activeInHierarchy) {
				yield return null;
			}
		}
			if (mainCamera != null) mainCamera.enabled = true;
		if (animationCamera != null)
			animationCamera.enabled = false;
		if(endCallback != null)
			endCallback();
	}

	public void SetMedalGetEffectCanvasOrderInLayer(int orderInLayerValue)
	{
		MedalGetEffectCanvas.sortingOrder = orderInLayerValue;
	}

	public void SetMedalGetSceneCanvasOrderInLayer(int orderInLayerValue)
	{
		MedalGetSceneCanvas.sortingOrder = orderInLayerValue;
	}

	/// <summary>
	/// Adds the offset to every particle renderer's sorting order and returns the highest new
	/// value, floored at 0. Orders 3 and 5 with an offset of 10 become 13 and 15, and 15 is
	/// returned; an empty array returns 0.
	/// </summary>
	public int UpdateSyurikenEffectObjectsOrderInLayer(int addOrderInLayerValue)
	{
		int maxOrderInLayer = 0;

		for (int i = 0; i < SyurikenEffectObjects.Length; i++)
		{
			ParticleSystem particleSystem = SyurikenEffectObjects[i];
			ParticleSystemRenderer particleSystemMeshRenderer = particleSystem.GetComponent<ParticleSystemRenderer>();

			int currentOrderInLayerValue = particleSystemMeshRenderer.sortingOrder;
			int newOrderInLayerValue = currentOrderInLayerValue + addOrderInLayerValue;

			particleSystemMeshRenderer.sortingOrder = newOrderInLayerValue;

			if (newOrderInLayerValue > maxOrderInLayer)
			{
				maxOrderInLayer = newOrderInLayerValue;
			}
		}

		return maxOrderInLayer;
	}

	public void SetYokaiGetEffectOrderInLayer(int orderInLayerValue)
	{
		CurrentMissionYokaiGetEffectController.SetSyurikenEffectObjectsOrderInLayer(orderInLayerValue);
	}

	/// <summary>
	/// Same polling as ChangeCamera but without touching cameras; only the loop mode of Init uses
	/// it.
	/// </summary>
	private IEnumerator CoWaitEnd(System.Action endCallBack = null, bool isMedal = false)
	{
		if (!isMedal) {
			while (YokaiGetEffectCanvas.gameObject.activeInHierarchy) {
				yield return null;		
			}
		} else {
			while (MedalGetEffectCanvas.gameObject.activeInHierarchy) {
				yield return null;
			}
		}
		if(endCallBack != null)
		{
			endCallBack();
		}
	}

    public void OnClickSkip()
    {
        // Ignored while more than one finger touches the screen.
        if(Input.touchCount > 1)
        {
            return;
        }
        if(SkipCallBack != null)
        {
            SkipCallBack();
        }
    }
}
