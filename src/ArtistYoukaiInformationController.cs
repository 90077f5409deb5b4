/*
 * Opens and closes the artist youkai information screen and passes its input to
 * ArtistYoukaiInformationView. StartDisp shows the screen and its shared backgrounds, fills the
 * view, stores the end callback and registers OnBack with the common UI. Closing goes through
 * SetActive(false), which then runs that callback. Multitouch input is ignored, and back and
 * appeal requests are refused while a model request is pending or an appeal plays.
 */
using UnityEngine;

public class ArtistYoukaiInformationController : MonoBehaviour 
{
	[SerializeField]
	private ArtistYoukaiInformationView View;
	
    [SerializeField]
    private GameObject TitleArtistInfo;
		
	[SerializeField]
	private GameObject[] CommonBgs;

    [SerializeField]
    private UnityEngine.UI.Button BackButton;

    public delegate void OnEndCallback();
	private OnEndCallback EndCallback;

    internal void StartDisp(UserYoukai userYoukai, OnEndCallback endCallback, SceneCommonUIController commonUIController)
    {
        SetActive(true);
        View.SetSelectYoukai(userYoukai);
        EndCallback = endCallback;
        commonUIController.SetBackCallBack(OnBack, false);
    }
	
	private void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);

        TitleArtistInfo.SetActive(isActive);
		
		for(int i = 0; i < CommonBgs.Length; i++)
		{
			CommonBgs[i].SetActive(isActive);	
		}
		
		if(!isActive && EndCallback != null)
		{
			EndCallback();
		}		
	}

	
	private void OnBack()
	{
		bool isMultitouch = Input.touchCount > 1;
		
		if(View.IsModelCreated|| View.IsExecAppeal || isMultitouch)
		{
			return;
		}
		
		View.DestroyModels();
		
		SetActive(false);
	}
	
    public void OnPointerDownInstrument(int index)
	{
		bool isMultitouch = Input.touchCount > 1;
		
		if(isMultitouch)
		{
			return;
		}
		
		// A press only shows the pressed state; the view decides on release whether to switch
		// instruments.
		View.ChangeTapInstrumentButton(index, true);
	}
	
	public void OnPointerUpInstrument(int index)
	{
		if(IsTapBan())
		{
			return;
		}
		
		View.ChangeTapInstrumentButton(index, false);
	}
	
	public void OnAppealWaza()
	{
		if(View.IsModelCreated || View.IsExecAppeal || IsTapBan())
		{
			return;
		}
		
		View.StartAppealWaza();
	}

    private bool IsTapBan()
    {
        return Input.touchCount > 1;
    }

    private void Update()
    {
        // The hardware back key emulates a tap on BackButton, so it goes through that button's
        // handler. It is ignored during multitouch or while an appeal plays.
        if (cTouchUtil.IsBackKeyDown() && !IsTapBan() && !View.IsExecAppeal)
        {
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }
}
