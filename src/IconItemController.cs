/*
 * Looks up item icon sprites: Init takes the ItemIcon atlas dictionary, and GetSprite maps an item
 * id through its master data ItemIcon name to a sprite, returning null for an unknown item or a
 * missing sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconItemController
{
	IDictionary<string, Sprite> AtlasSpriteTable = new Dictionary<string, Sprite>();
	bool IsInit;
	public void Init()
	{
		AtlasSpriteTable.Clear();
		AtlasSpriteTable = Singleton<AtlasDataManager>.Instance.GetSpriteDictionary(AtlasDataManager.Category.ItemIcon);
		IsInit = true;
	}
	public Sprite GetSprite(int itemID)
	{
		MasterData.Item item = Database<MasterData.Item>.Get(itemID);

		Sprite result = null; 
		if (item != null && AtlasSpriteTable.ContainsKey (item.ItemIcon ()))
		{
			result = AtlasSpriteTable [item.ItemIcon ()];
		}

		return result;
	}
}
