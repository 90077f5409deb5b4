/*
 * Holds the inspector-assigned digit Image slots and hands out that same list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TextNumberObject : MonoBehaviour
{
    [SerializeField]
    private List<Image> Numbers;

    public List<Image> GetNumbers()
    {
        return Numbers;
    }
}
