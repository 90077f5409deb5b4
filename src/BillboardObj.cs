/*
 * Turns the object toward a camera each frame. This runs in Update, or in LateUpdate when
 * IsTransformAnimation is set, so that it comes after animation has moved the transform. With auto
 * face, it prefers an active appeal camera found under "AppealCameraRoot" and falls back to the
 * main camera. BillboardObject then pins each disabled axis to its Awake-time local angle, or,
 * with IsReverse, subtracts 180 degrees from that axis. OnWillRenderObject switches the target to
 * whichever camera is rendering when IsRenderCameraBillboard is on, and deactivates the object
 * under the appeal camera when IsDisableAppeal is set.
 */
using UnityEngine;

public class BillboardObj : MonoBehaviour
{
	#region define
	Camera MainCamera;
    Camera AppealCamera;
    [SerializeField] Transform TargetToFace;
    [SerializeField] Transform AppealTargetToFace;
    [SerializeField] bool IsTransformAnimation;
    [SerializeField] bool DisableRotationX;
    [SerializeField] bool DisableRotationY;
    [SerializeField] bool DisableRotationZ;
    [SerializeField] bool IsDisableAppeal;
    [SerializeField] bool IsReverse;
    SkinnedMeshRenderer DisableMeshRenderer;

    [SerializeField] bool IsRenderCameraBillboard;
    [SerializeField] bool IsAutoFace = true;
    [SerializeField] bool IsArtistCollectionDisableRotationX;
	Vector3 StartAngle = Vector3.zero;
	#endregion

	#region MonoBehaviour method
	void Awake()
    {
        if (TargetToFace == null && IsAutoFace)
        {
            MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            TargetToFace = MainCamera.transform;

            var appealCameraRoot = GameObject.Find("AppealCameraRoot");
            if (appealCameraRoot != null)
            {
                AppealTargetToFace = appealCameraRoot.transform.Find("CameraAnim/AppealCamera").transform;
                AppealCamera = AppealTargetToFace.GetComponent<Camera>();
            }
        }

        if(IsDisableAppeal)
        {
            // The added SkinnedMeshRenderer gives the object a renderer so Unity calls
            // OnWillRenderObject for it; the 10-unit bounds keep it large enough to count as
            // visible.
            DisableMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
            DisableMeshRenderer.localBounds = new Bounds(Vector3.zero, Vector3.one * 10f);
        }
		// Recorded here; disabled axes are restored to these local angles on every turn.
		StartAngle = transform.localEulerAngles;

		if(IsRenderCameraBillboard && !gameObject.GetComponent<SkinnedMeshRenderer>())
		{
			gameObject.AddComponent<SkinnedMeshRenderer>();
		}
    }
            
    void Update()
    {
        if (!IsTransformAnimation)
        {
			BillboardObject();
        }
    }

    void LateUpdate()
    {
        if (IsTransformAnimation)
        {
			BillboardObject();
        }
    }

	void OnWillRenderObject()
	{
        // Deactivating stops this component's updates; nothing in this class activates the object
        // again.
        if(Camera.current.tag == "AppealCamera")
        {
            if(IsDisableAppeal)
            {
                gameObject.SetActive(false);
            }
            return;
        }

		if (!IsRenderCameraBillboard || Camera.current.name == "SceneCamera" || Camera.current.tag == "UICamera")
		{
			return;
		}

        // From here on, TargetToFace follows whichever camera last rendered the object.
        MainCamera = Camera.current;
		TargetToFace = MainCamera.transform;

		if(IsArtistCollectionDisableRotationX && MainCamera.tag == "RenderCamera")
		{
			// Once set, DisableRotationX stays true for every later camera.
			DisableRotationX = true;
		}
	}

	void BillboardObject()
	{
		Transform targetToFace = null;
		var setAngle = Vector3.zero;

		if (IsAutoFace)
		{
			if (AppealCamera != null && AppealCamera.enabled && AppealCamera.gameObject.activeSelf && AppealTargetToFace != null)
			{
				targetToFace = AppealTargetToFace;
			}

			// A null MainCamera still lets TargetToFace be used. A disabled or inactive main
			// camera leaves no target, and the rotation stays unchanged this frame.
			if ((MainCamera == null || (MainCamera.enabled && MainCamera.gameObject.activeSelf)) && targetToFace == null)
			{
				targetToFace = TargetToFace;
			}

		}
		else
		{
			targetToFace = TargetToFace;
		}

		if (targetToFace != null)
		{
			transform.LookAt(targetToFace);
			setAngle = transform.localEulerAngles;

			if (DisableRotationX)
			{
				setAngle.x = StartAngle.x;
			}
			else if (IsReverse)
			{
				// For example, a LookAt x angle of 30 becomes -150.
				setAngle.x -= 180f;
			}

			if (DisableRotationY)
			{
				setAngle.y = StartAngle.y;
			}
			else if (IsReverse)
			{
				setAngle.y -= 180f;
			}

			if (DisableRotationZ)
			{
				setAngle.z = StartAngle.z;
			}
			else if (IsReverse)
			{
				setAngle.z -= 180f;
			}

			transform.localEulerAngles = setAngle;
		}

	}
	#endregion
}
