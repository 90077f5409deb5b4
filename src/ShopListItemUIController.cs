/*
 * Controls one shop list row, passing data to whichever view component is assigned and relaying
 * taps to the caller's callback. The shop-data Init drives the music, youkai or item view, and the
 * other Init drives the listen view for preview playback. IsPlaySingle holds this row's playing
 * state and is kept opposite to the listen view's button icon.
 */
using UnityEngine;

public class ShopListItemUIController : MonoBehaviour
{
	public delegate void OnTapDetailButtonEvent(ShopListData data);

	public delegate void OnTapListenButtonEvent(MusicSelectListData data, bool play);

	[SerializeField]
	private MusicShopListItemUIView MusicView;

	[SerializeField]
	private MusicListenListItemUIView ListenView;

	[SerializeField]
	private YoukaiShopListItemUIView YoukaiView;

	[SerializeField]
	private ItemShopListItemUIView ItemView;

	private ShopListData ShopData;

	private MusicSelectListData SelectData;

	private bool IsPlaySingle;

	private ShopListItemUIController.OnTapDetailButtonEvent CallbackTapDetailButton = delegate(ShopListData a)
	{
	};

	private ShopListItemUIController.OnTapListenButtonEvent CallbackTapListenButton = delegate(MusicSelectListData a, bool b)
	{
	};

	public void Init(ShopListData data, ShopListItemUIController.OnTapDetailButtonEvent callBack)
	{
		// Only the first non-null view among music, youkai and item is initialised.
		if (this.MusicView != null)
		{
			this.MusicView.Init(data);
		}
		else if (this.YoukaiView != null)
		{
			this.YoukaiView.Init(data);
		}
		else if (this.ItemView != null)
		{
			this.ItemView.Init(data);
		}
		this.ShopData = data;
		this.CallbackTapDetailButton = callBack;
	}

	public void Init(MusicSelectListData data, ShopListItemUIController.OnTapListenButtonEvent callBack)
	{
		if (this.ListenView == null)
		{
			return;
		}
		this.ListenView.Init(data);
		this.SelectData = data;
		this.CallbackTapListenButton = callBack;
	}

	public void OnTapDetailButton()
	{
		// Taps made with more than one finger down are ignored.
		if (Input.touchCount > 1)
		{
			return;
		}
		this.CallbackTapDetailButton(this.ShopData);
	}

	public void OnTapListenButton()
	{
		if (Input.touchCount > 1)
		{
			return;
		}
		// A flag equal to the button icon is out of step, so it is flipped first. For example,
		// with the flag false and the icon shown, the callback gets play=true and the flag ends
		// true with the icon hidden.
		if (this.IsPlaySingle == this.ListenView.GetActiveButtonIcon())
		{
			this.IsPlaySingle = ((!this.IsPlaySingle) ? true : false);
		}
		this.CallbackTapListenButton(this.SelectData, !this.IsPlaySingle);
		this.IsPlaySingle = ((!this.IsPlaySingle) ? true : false);
		this.ListenView.SetActiveButtonIcon(!this.IsPlaySingle);
		this.ListenView.SetActiveIcon(this.IsPlaySingle);
	}

	public void InitActiveButtonIcon(bool isFirstItem = false)
	{
		this.ListenView.SetActiveButtonIcon(!isFirstItem);
	}

	public void ChangeButtonIcon()
	{
		this.IsPlaySingle = !this.IsPlaySingle;
		this.ListenView.SetActiveButtonIcon(!this.IsPlaySingle);
		this.ListenView.SetActiveIcon(this.IsPlaySingle);
	}

	public void SetPlayFlag(bool isPlay)
	{
		this.IsPlaySingle = isPlay;
	}
}
