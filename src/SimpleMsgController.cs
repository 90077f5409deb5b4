/*
 * Shows a message image that slides in, holds for two seconds, slides out and destroys itself.
 * Create picks one of two animations by prefab name: "MsgAppealFinal" fades in while rising from y
 * -500, and any other name slides in along x with a squash and stretch. iTween drives every motion
 * through onUpdate callbacks named as strings, so the SetMsg methods must keep their names.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleMsgController : ControllerBase
{
	private float DestroyCounter	= 2.0f;

	[SerializeField]private Image msgImage;

	private enum Scaling
	{
		Start, Shrink, extend
	}

	private Scaling scaling;

	private bool IsStart			= false;

	private bool IsEnd				= false;

	private string msgName;

	private float fEndTime			= 0.5f;

	public void Create(Image imagePos, string prefab = "Msgnormal")
	{

		msgName		= prefab;

		InitializeObj (gameObject);
		transform.localScale			= new Vector3 (1.0f, 1.0f, 1.0f);
		transform.localPosition			= imagePos.gameObject.transform.localPosition;
		gameObject.SetActive (true);

		// The first sibling is drawn behind the later siblings of the same parent.
		gameObject.transform.SetAsFirstSibling ();
		if (msgName == "MsgAppealFinal") {
			SetImageAlpha (msgImage, 0.0f);
			iTween.ValueTo (gameObject, iTween.Hash ("from", -500f, "to", transform.localPosition.y, "time", 0.8f, "onUpdate", "SetMsgPosY"));
			iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.3f, "onUpdate", "SetMsgAlpha"));
		} else {
			msgImage.rectTransform.pivot	= new Vector2( 1.0f, 0.5f );
			iTween.ValueTo (gameObject, iTween.Hash ("from", -980f, "to", 500f, "time", 0.2f, "onUpdate", "SetMsgPosX"));
		}

		IsStart			= true;

	}

	/// <summary>
	/// DestroyCounter counts down 2 s after Create; the exit tween takes fEndTime, 0.5 s, which is
	/// read before it is itself counted down to zero, at which point the object is destroyed.
	/// </summary>
	void Update ()
	{
		if (IsStart)
		{
			DestroyCounter	-= Time.deltaTime;
			if(DestroyCounter <= 0)
			{
				IsStart = false;

				if (msgName == "MsgAppealFinal") {
					iTween.ValueTo (gameObject, iTween.Hash ("from", transform.localPosition.y, "to", 1200f, "time", fEndTime, "onUpdate", "SetMsgPosY"));
				} else {
					iTween.ValueTo(this.gameObject,iTween.Hash("from",500f,"to",2000f,"time",fEndTime,"onUpdate","SetMsgPosX"));
				}
				IsEnd			= true;
			}
		}
		if (IsEnd)
		{
			fEndTime		-= Time.deltaTime;
			if (fEndTime <= 0.0f)
			{
				Destroy(this.gameObject);
			}
		}

	}
	void OnDestroy()
	{
		Destroy(this.gameObject);
	}

	void SetMsgScaleX(float scale)
	{
		SetImageScaleX(msgImage,scale);
		if (scaling == Scaling.Shrink && scale <= 0.5f)
		{
			scaling	= Scaling.extend;
			iTween.ValueTo(gameObject,iTween.Hash("from",0.2f,"to",1f,"time",0.2f,"onUpdate","SetMsgScaleX"));
			iTween.ValueTo(gameObject,iTween.Hash("from",1.8f,"to",1f,"time",0.2f,"onUpdate","SetMsgScaleY"));
		}
	}
	
	void SetMsgScaleY(float scale)
	{
		SetImageScaleY(msgImage,scale);
	}

	void SetMsgFillAmount(float fill)
	{
		SetImageFillAmount(msgImage,fill);
	}

	void SetMsgPosY(float pos)
	{
		SetImagePosY(msgImage,pos);
	}

	/// <summary>
	/// The squash starts once, when x passes 350 in the Start state: x scale goes from 1 to 0.2 and
	/// y from 1 to 1.8 over 0.4 s, and SetMsgScaleX then switches to extend at 0.5 and springs both
	/// back to 1 over 0.2 s.
	/// </summary>
	void SetMsgPosX(float pos)
	{
		SetImagePosX(msgImage,pos);
		if (pos >= 350.0f && scaling == Scaling.Start)
		{
			scaling		= Scaling.Shrink;
			iTween.ValueTo(gameObject,iTween.Hash("from",1.0f,"to",0.2f,"time",0.4f,"onUpdate","SetMsgScaleX"));
			iTween.ValueTo(gameObject,iTween.Hash("from",1.0f,"to",1.8f,"time",0.4f,"onUpdate","SetMsgScaleY"));
		}
	}

	void SetMsgAlpha(float alpha)
	{
		SetImageAlpha (msgImage, alpha);
	}

}
