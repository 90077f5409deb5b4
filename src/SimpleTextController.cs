/*
 * Shows a text that grows in vertically over 0.3 s and, three seconds after Create, shrinks back
 * over IMAGE_OUT_TIME, hides the text and destroys the object. The three-second wait starts
 * together with the grow-in, so the text is fully shown for about 2.7 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SimpleTextController : ControllerBase
{
	[SerializeField]private Text msgText;

	readonly float IMAGE_OUT_TIME = 0.3f;

	public void Create()
	{
		InitializeObj (gameObject);
		transform.localScale = new Vector3 (1.0f, 0.0f, 1.0f);
		gameObject.SetActive (true);

		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.3f, "onUpdate", "SetMsgScaleY"));

		End ();
	}


	void End (bool isScaleOut = true)
	{
		StartCoroutine (EndDisp(isScaleOut));
	}

	private IEnumerator EndDisp(bool isScaleOut)
	{
		yield return new WaitForSeconds (3.0f);

		if (isScaleOut)
		{
			iTween.ValueTo (gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", IMAGE_OUT_TIME, "onUpdate", "SetMsgScaleY"));
			yield return new WaitForSeconds (IMAGE_OUT_TIME);
		}

		msgText.gameObject.SetActive (false);
		Destroy (this.gameObject);
	}

	void Update ()
	{
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Called by name from iTween's onUpdate; only the y scale of msgText changes.
	/// </summary>
	void SetMsgScaleY(float scale)
	{
		msgText.gameObject.transform.localScale = new Vector3 (msgText.gameObject.transform.localScale.x, scale, msgText.gameObject.transform.localScale.z);
	}

}
