/*
 * Holds one area's ID, texts and sprite names for a list item. Init sets the ID, the description
 * and the three sprite names; StageName and Size keep their defaults unless set elsewhere.
 */
using UnityEngine;

public class AreaSelectListData
{
    public int Size
    {
        get;
        set;
    }
    public int ID
    {
        get;
        set;
    }
    public string StageName
    {
        get;
        set;
    }
    public string AreaDescription
    {
        get;
        set;
    }
    public string SpriteOnName
    {
        get;
        set;
    }
    public string SpriteOffName
    {
        get;
        set;
    }
    public string SpriteStageImage
    {
        get;
        set;
    }

    public void Init(int id, string areaName, string areaDescription, string spriteOnName, string spriteOffName, string spriteStageImage)
    {
        ID = id;
        AreaDescription = areaDescription;
        SpriteOnName = spriteOnName;
        SpriteOffName = spriteOffName;
        SpriteStageImage = spriteStageImage;
    }
}
