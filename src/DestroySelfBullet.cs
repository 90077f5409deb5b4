using UnityEngine;

public class DestroySelfBullet : MonoBehaviour {
    [SerializeField]
    private float Timer = 0;
    private float StartTimer = 0;
    [SerializeField]
    private float DestroyPosYMin;

	// Use this for initialization
	void Start () {
        StartTimer = Timer;
    }

	// Update is called once per frame
	void Update () {
        Timer -= Time.deltaTime;
        // Destroys itself on whichever comes first: the timer running out or falling to the
        // configured local height.
        if (Timer <= 0 || transform.localPosition.y <= DestroyPosYMin) Destroy(this.gameObject);
	}

    /// <summary>
    /// Restores the lifetime captured at Start, so calling before Start sets the timer to zero.
    /// </summary>
    internal void ResetTimer()
    {
        Timer = StartTimer;
    }
}
