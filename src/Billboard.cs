/*
 * Each frame copies the target's rotation and then applies a fixed Euler offset of 90 and 180
 * degrees. If no target is set and auto face is on, Start uses the object tagged MainCamera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Transform TargetToFace;
    public bool IsAutoFace = true;

    Quaternion AdjustEuler = Quaternion.Euler(90, 180, 0);

    void Start()
    {
        if (TargetToFace == null && IsAutoFace)
        {
            var MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            TargetToFace = MainCamera.transform;
        }
    }
            
    void Update()
    {
        if (TargetToFace != null)
        {
			transform.rotation = TargetToFace.rotation;
			transform.rotation *= AdjustEuler;
        }
    }
}
