/*
 * Applies a serialized sorting layer name and order to every Renderer on this GameObject. This
 * happens in Awake and again in OnValidate when the values are edited in the Inspector;
 * ExecuteInEditMode makes Awake run in the editor as well. Setting either property at runtime
 * writes the new value through to all renderers at once.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class BattleSortingLayer : MonoBehaviour
{
    [SerializeField]
    private int orderInLayer = 0;

    private Renderer _renderer;

    [SerializeField, SortingLayer]
    private string layerName = "Default";
    private void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        set
        {
            layerName = value;
            // GetComponents covers only the renderers on this GameObject, not on its children.
            foreach (var renderer in GetComponents<Renderer>())
            {
                renderer.sortingLayerName = layerName;
            }
        }
        get { return layerName; }
    }

    public int OrderInLayer
    {
        set
        {
            orderInLayer = value;
            foreach (var renderer in GetComponents<Renderer>())
            {
                renderer.sortingOrder = orderInLayer;
            }
        }
        get { return orderInLayer; }
    }
}
