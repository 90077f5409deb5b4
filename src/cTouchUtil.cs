/*
 * Static helpers that read the first touch from Unity's legacy Input, emulate a full button tap,
 * and detect the Android back key. With no touches, GetPos returns the zero vector and
 * IsPointerOverGameObject returns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class cTouchUtil  {
	public static bool GetTouch(){
		if( Input.touchCount > 0 ){
			return true;
		}
		return false;
	}
	public static Vector3 GetPos()
	{
		if( Input.touchCount > 0 ){
			return Input.touches[0].position;
		}
		return Vector3.zero;
	}

	public static float GetScrolle() {
		return Input.mouseScrollDelta.y;
	}

	public static bool IsPointerOverGameObject(){
		int id = 0;
		if( Input.touchCount == 0 ){
			return false;
		}
		id = Input.touches[0].fingerId;
		return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (id);
	}

	//引数に渡したボタンのタップ演出、サウンド、ボタン機能を擬似的に作成
	public static void EmulateTapButton(Button button)
	{
		UIButtonClickMotion motion = button.GetComponent<UIButtonClickMotion>();
		if( motion != null )
		{
			// The motion and sound handlers get null event data, so they run without a real
			// pointer event before the click listeners are invoked.
			motion.OnPointerDown(null);
			motion.OnPointerUp(null);
		}

        UIButtonClickSound sound = button.GetComponent<UIButtonClickSound>();
        if(sound != null)
        {
            sound.OnPointerClick(null);
        }

		button.onClick.Invoke();
	}

	public static bool IsBackKeyDown()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				// Unity maps the Android back key to Escape; every other platform gets false.
				return Input.GetKeyDown (KeyCode.Escape);
		}
		return false;
	}
}
