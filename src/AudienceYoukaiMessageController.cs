/*
 * Shows an audience character's speech window and its text. Text is either set at once or, when
 * flagged as an update, held until the window is activated and then revealed. SetTextMessage picks
 * the mode and keeps pending text in TextMessageBase. SetActive starts the reveal coroutine only
 * when there is pending text. CoSetTextMessage first shows the ASCII characters with every other
 * character masked by a full-width space, then unmasks the rest one by one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AudienceYoukaiMessageController : ControllerBase {

	[SerializeField]
	Text TextMessage;
	[SerializeField]
	Image Window;

	string TextMessageBase;
	readonly char UpperSpace = '　';
	//----------------------


	readonly float OneCharacterWaitTime = 0.05f;

	internal void SetTextMessage(string message, bool isUpdate){
		if(!isUpdate){
			TextMessage.text = message;
			// Clearing the pending text keeps a later SetActive(true) from replaying an older
			// update.
			TextMessageBase = string.Empty;
		} else {
			TextMessageBase = message;
		}
	}

	IEnumerator CoSetTextMessage(){
		yield return new WaitForSeconds(0.1f);
		char[] updateMessage = TextMessageBase.ToCharArray();
		for(int i = 0; i < updateMessage.Length; ++i){
			int code = updateMessage[i];
			if(0 > code || 127 < code){
				updateMessage[i] = UpperSpace;
			}
		}
		TextMessage.text = new string(updateMessage);

		for(int i = 0; i < TextMessageBase.Length; ++i){
			int code = TextMessageBase[i];
			string seName = string.Empty;

			// && binds before ||, so this matches non-ASCII characters other than the full-width
			// space. Those stay masked in updateMessage until their turn.
			if(0 > code || 127 < code && TextMessageBase[i] != UpperSpace){
				updateMessage[i] = TextMessageBase[i];
				string text = new string(updateMessage);
				TextMessage.text = text;
				if(i < TextMessageBase.Length - 1){
					seName = SoundDefine.SeNameSerifLow;
				} else {
					seName = SoundDefine.SeNameSerifHigh;
				}
			} else if(TextMessageBase[i] == '\n' || TextMessageBase[i] == UpperSpace){
				seName = SoundDefine.SeNameSerifMiddle;
			}
			// seName only decides whether this character costs a per-character wait.
			if(! string.IsNullOrEmpty(seName)){
				yield return new WaitForSeconds(OneCharacterWaitTime);
			}
		}
	}

	//-----------------------------------------------
	internal void SetMultiLineWindow(int lineCount){
		// A two-line message gets a taller window (320 instead of 240), shifted down by 20. The
		// width is 1300 in both cases.
		if(lineCount == 2){
			SetImagePosY(Window, -20);
			SetSizeDeltaWidth(Window, 1300);
			SetSizeDeltaHeight(Window, 320);
		} else {
			SetImagePosY(Window, 0);
			SetSizeDeltaWidth(Window, 1300);
			SetSizeDeltaHeight(Window, 240);
		}
	}

	internal void SetActive(bool isActive){
		gameObject.SetActive(isActive);

		// The object is activated first because a coroutine cannot be started on an inactive
		// GameObject.
		if(isActive && !string.IsNullOrEmpty(TextMessageBase)){
			
			StartCoroutine(CoSetTextMessage());
		}

	}

	internal void AddPosY(float addPosY){
		AddPos(gameObject, new Vector3(0, addPosY, 0));
	}
}
