/*
 * Holds one menu entry's category, sort priority and icon sprite name.
 */
using UnityEngine.Assertions;

public class MenuListData
{
    public MenuCategory Category { get; set; }
    public int Priority { get; set; }
    public string SpriteName { get; set; }

    public void Init(MenuCategory category, int priority, string spriteName)
    {
        this.Priority = priority;
        this.Category = category;
        this.SpriteName = spriteName;
    }
}
