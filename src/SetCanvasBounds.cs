/*
 * When GameManager.IsDeviceGenerationIPhoneX returns true, Awake fits the anchors of every panel
 * entry to a fixed pixel rectangle, scales panelScales to scaleValue and shifts panelAddPositions
 * by addPos once. On other devices Awake changes nothing.
 */
using UnityEngine;
using System.Linq;

public class SetCanvasBounds : MonoBehaviour {

	[SerializeField]
	public RectTransform[] panel;

	private Rect lastSafeArea		= new Rect (0.0f, 0.0f, 0.0f, 0.0f);

	private float scaleValue		= 0.9f;

	private Vector3 lastScale		= new Vector3 (1.0f, 1.0f, 1.0f);

	[SerializeField]
	public RectTransform[] panelScales;

	[SerializeField]
	public RectTransform[] panelAddPositions;

	[SerializeField]
	public Vector3 addPos;

	private bool isAddPos			= false;

	Rect GetSafeArea () {
		float x			= 44.0f * 3;
		float y			= 21.0f * 3;
		float w			= 724.0f * 3;
		float h			= 354.0f * 3;

		Debug.LogWarning ("GetSafeArea(): x=" + x +", y=" + y +", w=" + w +", h=" + h );

		return new Rect (x, y, w, h);
	}

	Vector3 GetScale () {
		Vector3 scale	= new Vector3 (scaleValue, scaleValue, 1.0f);

		return scale;
	}

	void Awake()
	{
		if (Singleton<GameManager>.Instance.IsDeviceGenerationIPhoneX ())
		{
			var safeArea		= GetSafeArea ();
			if (safeArea != lastSafeArea) {
				ApplySafeArea (safeArea);
			}

			var newScale		= GetScale ();
			if (newScale != lastScale) {
				ApplyScale (newScale);
			}

			if( !isAddPos )
			{
				ApplyPosition ();
			}
		}

	}

	/// <summary>
	/// Turns the pixel rect into normalized anchors by dividing by the screen size: the fixed rect
	/// gives anchorMin (132, 63) and anchorMax (2304, 1125) in pixels before division, so the
	/// result depends on Screen.width and Screen.height at the time of the call.
	/// </summary>
	void ApplySafeArea (Rect area) {
		if (panel != null && panel.Length > 0)
		{
			var anchorMin		= area.position;
			var anchorMax		= area.position + area.size;
			anchorMin.x			/= Screen.width;
			anchorMin.y			/= Screen.height;
			anchorMax.x			/= Screen.width;
			anchorMax.y			/= Screen.height;

			panel.ToList().ForEach( e => e.anchorMin = anchorMin );
			panel.ToList().ForEach( e => e.anchorMax = anchorMax );
		}

		lastSafeArea		= area;
	}

	public void ApplyScale (Vector3 scale) {
		if (panelScales != null && panelScales.Length > 0)
		{
			panelScales.ToList ().ForEach (e => e.localScale = scale);
		}

		lastScale			= scale;
	}


	/// <summary>
	/// The offset is added to the current positions, so isAddPos keeps Awake from applying it
	/// twice; a direct call to ApplyPosition adds addPos again.
	/// </summary>
	public void ApplyPosition()
	{

		if (panelAddPositions != null && panelAddPositions.Length > 0)
		{
			panelAddPositions.ToList ().ForEach (e => { 
				Vector3 pos = e.localPosition;
				e.localPosition = new Vector3(pos.x + addPos.x, pos.y + addPos.y, pos.z + addPos.z);
				});
		}
			
		isAddPos				= true;
	}
}
