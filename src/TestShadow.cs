/*
 * Each frame copies TraceObject's x and z onto this object while keeping its own height, and does
 * nothing without a target.
 */
using UnityEngine;

internal class TestShadow : MonoBehaviour {

    [SerializeField] private Transform TraceObject;
    
    private void Update () {
        if (TraceObject != null)
            transform.position = new Vector3 (TraceObject.position.x, transform.position.y, TraceObject.position.z);
    }
}
