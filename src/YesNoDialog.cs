/*
 * Shows a message with a character face and yes/no buttons, and records which button was tapped so
 * callers can poll GetButtonResult. SetActive(true), which OpenWindow also calls, resets the
 * result to None. The tap handlers set the result and play a sound, and CloseDialog only fires the
 * animator's Close trigger.
 */
using UnityEngine;
using UnityEngine.UI;


public class YesNoDialog : ControllerBase
{
	
	[SerializeField]
	private Image Window;

	
	[SerializeField]
	private Text TextMessage;

	
	[SerializeField]
	private GameObject YesButton;

	
	[SerializeField]
	private GameObject NoButton;

	
	[SerializeField]
	private Animator Animator;

	
	
	
	private bool isFirstEnd;

	
	
	
	private bool isOpen;

	
	private YesNoStatus ButtonYesNoStatus;

	
	[SerializeField]
	private Sprite[] CharaFaces;

	
	[SerializeField]
	private Image CharaImage;

	
	internal void SetTextMessage(string message, YesNoDialog.WhisperFacePattern pattern)
	{
		string text = DescriptionDisp.ConvStringToEscape(message);
		this.TextMessage.text = text;
		// The pattern's integer value indexes CharaFaces directly, so the array needs an entry for
		// every pattern used; None uses index 0.
		this.CharaImage.sprite = this.CharaFaces[(int)pattern];
	}

	
	internal void SetActive(bool isActive)
	{
		if (isActive)
		{
			// Clearing the result on show stops an answer from an earlier opening from being read
			// as this one.
			this.ButtonYesNoStatus = YesNoStatus.None;
		}
		base.gameObject.SetActive(isActive);
	}

	
	internal void SetActiveNoButton(bool isActive = false)
	{
		this.NoButton.SetActive(isActive);
		// With No hidden, Yes is forced visible and moved to x 0. Passing true shows No but leaves
		// Yes's visibility and position unchanged.
		if (!isActive)
		{
			this.YesButton.SetActive(true);
			base.SetPosX(this.YesButton, 0f);
		}
	}

	
	internal void SetActiveYesNoButton(bool isActive = false)
	{
		this.YesButton.SetActive(isActive);
		this.NoButton.SetActive(isActive);
	}

	
	internal void CloseDialog()
	{
		this.Animator.SetTrigger("Close");
	}

	
	internal void OpenWindow()
	{
		this.SetActive(true);
		this.isFirstEnd = true;
		this.isOpen = true;
	}

	
	internal void CloseWindow()
	{
		if (this.isOpen)
		{
			this.isOpen = false;
		}
	}

	
	public void OnTapDownYes(int index)
	{
		// Taps made with more than one finger on the screen return early, leaving the result
		// unchanged.
		if (Input.touchCount > 1)
		{
			return;
		}
		this.ButtonYesNoStatus = YesNoStatus.Yes;
		Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.Ok));
	}

	
	public void OnTapDownNo(int index)
	{
		if (Input.touchCount > 1)
		{
			return;
		}
		this.ButtonYesNoStatus = YesNoStatus.No;
		Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.Cancel));
	}

	
	internal YesNoStatus GetButtonResult()
	{
		return this.ButtonYesNoStatus;
	}

	
	internal void SetButtonResult(YesNoStatus status)
	{
		this.ButtonYesNoStatus = status;
	}

	
	public enum WhisperFacePattern
	{
		
		None,
		
		Normal,
		
		Serious,
		
		Smile,
		
		Angry,
		
		Sorrow,
		
		Surprised,
		
		Special,
		
		DefaultMax,
		
		/// <summary>
		/// special2 shares value 8 with DefaultMax, so both select the same CharaFaces entry;
		/// special3 is 9 and Max is 10.
		/// </summary>
		special2 = 8,
		
		special3,
		
		Max
	}
}
