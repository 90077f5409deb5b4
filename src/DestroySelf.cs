/*
 * Destroys its GameObject once the serialized Timer, counted down each frame by scaled delta time,
 * reaches zero.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    [SerializeField]
    float Timer;

	private void Update () {
        Timer -= Time.deltaTime;
        // A Timer of zero or less destroys the object on its first Update.
        if (Timer <= 0f)
        {
            Object.Destroy(gameObject);
        }
	}
}
