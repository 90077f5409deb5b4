/*
 * Marker PropertyAttribute with no data, placed on BattleSortingLayer's layer name field.
 */
using UnityEngine;

internal class SortingLayerAttribute : PropertyAttribute
{
}
