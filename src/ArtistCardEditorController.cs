/*
 * Lets a keyboard steer a free-flying camera. Each frame, held keys move or rotate MainCamera, and
 * RenderCamera then copies its local position and rotation so both cameras frame the same view.
 */
using UnityEngine;

public class ArtistCardEditorController : MonoBehaviour
{
    [SerializeField]
    private Camera MainCamera;
    [SerializeField]
    private Camera RenderCamera;

    /// <summary>
    /// Distance per frame, not scaled by Time.deltaTime, so holding W for one second at 60 frames
    /// per second moves the camera 0.6 units.
    /// </summary>
    private readonly float MoveSpeed = 0.01f;

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // TransformDirection turns the camera's own up axis into world space, so movement
            // follows the camera's current orientation rather than the fixed world axes.
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.up) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.down) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Left and Right yaw the camera by 0.5 degrees per frame around its Y axis.
            MainCamera.transform.localEulerAngles += new Vector3(0, -0.5f, 0);
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            MainCamera.transform.localEulerAngles += new Vector3(0, 0.5f, 0);
        }

        if (Input.GetKey(KeyCode.W))
        {
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.forward) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.S))
        {
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.back) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.A))
        {
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.left) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.D))
        {
            MainCamera.transform.localPosition += MainCamera.transform.TransformDirection(Vector3.right) * MoveSpeed;
        }

        if (Input.GetKey(KeyCode.Q))
        {
            // Q and E pitch around the X axis. In Unity a positive X angle tilts the view
            // downward, so Q looks down and E looks up.
            MainCamera.transform.localEulerAngles += new Vector3(0.5f, 0, 0);
        }

        if (Input.GetKey(KeyCode.E))
        {
            MainCamera.transform.localEulerAngles += new Vector3(-0.5f, 0, 0);
        }

        // Runs after all key handling so RenderCamera takes this frame's final pose. Only local
        // values are copied, so the two cameras match in world space only when their parents
        // match.
        RenderCamera.transform.localPosition = MainCamera.transform.localPosition;
        RenderCamera.transform.localEulerAngles = MainCamera.transform.localEulerAngles;
    }
}
