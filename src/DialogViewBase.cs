/*
 * Base class for the dialog views. It holds the shared title and message texts and the yes and no
 * callbacks that subclasses set in Init. Both button handlers ignore presses made while more than
 * one touch is on screen, and they skip a null callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogViewBase : MonoBehaviour
{
	[SerializeField]
	private Text TitleText;

	[SerializeField]
	private Text MessageText;

	internal Action PressYesCallback;

	internal Action PressNoCallback;

	#region Public

	public void SetTitle(string title) {
		TitleText.text = title;
	}

	public void SetMessage(string message) {
		MessageText.text = message;
	}

	public void OnYesPressed() {
		if( Input.touchCount > 1 ) {
			return;
		}

		if( PressYesCallback != null ) {
			PressYesCallback();
		}
	}

	public void OnNoPressed() {
		if( Input.touchCount > 1 ) {
			return;
		}

		if( PressNoCallback != null ) {
			PressNoCallback();
		}
	}
	#endregion

}
