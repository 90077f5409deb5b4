/*
 * Singleton that supplies artist card sprites. Its two coroutines wait frame by frame, either for
 * the small-card atlas to finish initializing or for a large card image to load, and keep the
 * target Image disabled until a sprite is set. The Get methods map a 1-based category, attribute
 * or rarity code to a sprite name through fixed name tables and then look that name up in
 * IconSpriteTable; those lookups throw KeyNotFoundException unless the name has been added to the
 * table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class ArtistYoukaiIconManager : Singleton<ArtistYoukaiIconManager>
{
	/// <summary>
	/// Sprite cache keyed by the names in the tables below; the indexer lookups used here throw for
	/// a missing key.
	/// </summary>
	private IDictionary<string, Sprite> IconSpriteTable = new Dictionary<string, Sprite>();
	/// <summary>
	/// Indexed by instrument category, starting at 1; for example, category 3 gives
	/// "icon_instrument_keyboard".
	/// </summary>
	private string[] InstrumentIconNames = new string[]
	{ "",
		"icon_instrument_guitar",
		"icon_instrument_dram",
		"icon_instrument_keyboard",
		"icon_instrument_sax",
		"icon_instrument_dj",
		"icon_instrument_accordion",
		"icon_instrument_bass"};
	private string[] ArtistCardBgNames = new string[]
	{ "",
		"ArtistCard_BG_Cute",
		"ArtistCard_BG_Cool",
		"ArtistCard_BG_Wild"};
	private string[] ArtistCardAttributeFrameNames = new string[]
	{ "",
		"ArtistCard_Frame_Cute",
		"ArtistCard_Frame_Cool",
		"ArtistCard_Frame_Wild"};

	/// <summary>
	/// Indexed by rarity 1 to 4, from N to SSR.
	/// </summary>
	private string[] ArtistCardRareFrameNames = new string[]
	{ "",
		"ArtistCard_Frame_N",
		"ArtistCard_Frame_R",
		"ArtistCard_Frame_SR",
		"ArtistCard_Frame_SSR"};

	private string[] ArtistAttributeIconNames = new string[]
	{ "",
		"icon_attribute_cute",
		"icon_attribute_cool",
		"icon_attribute_wild"};


	/// <summary>
	/// Starts the small-card atlas load and yields one frame at a time until AtlasDataManager
	/// reports it done. Yielding on this coroutine lets a caller wait until the atlas is ready.
	/// </summary>
	internal System.Collections.IEnumerator InitYoukaiArtistCardS()
	{
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);

		while(!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
		{
			yield return null;
		}
	}

	internal System.Collections.IEnumerator GetArtistCardYoukaiSprite(Image image,
																	  string path,
																	  bool isSmallCard = false)
	{
		// Hidden while loading so the previous sprite does not show; it is enabled again at the
		// end once a sprite has been assigned.
		image.enabled = false;
		if(isSmallCard)
		{
			// Same readiness wait as InitYoukaiArtistCardS; after it, the sprite is taken from the
			// atlas by path in one synchronous call.
			Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);

			while(!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
			{
				yield return null;
			}

			image.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ArtistCardS, path);
		}
		else
		{
			// The load callback clears this flag, and the loop below polls it each frame. If the
			// callback never runs, the coroutine never finishes and the image stays disabled.
			bool isLoop = true;
			Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistCardL, 
													  path, 
													  (sprite)=>
													  {
				image.sprite = sprite;
				image.gameObject.SetActive(true);
				isLoop = false;
			}
				);


			while (isLoop)
			{
				yield return 0;
			}
		}
		image.enabled = true;
		yield break;
	}

	internal Sprite GetInstumentIconSprite(int category)
	{
		// For example, category 1 yields the guitar icon name; an index outside 0 to 7 throws
		// IndexOutOfRangeException.
		return this.IconSpriteTable[this.InstrumentIconNames[category]];
	}

	internal Sprite GetCardBgSprite(int attribute)
	{
		return this.IconSpriteTable[this.ArtistCardBgNames[attribute]];
	}

	internal Sprite GetAttributeFrameSprite(int attribute)
	{
		return this.IconSpriteTable[this.ArtistCardAttributeFrameNames[attribute]];
	}

	internal Sprite GetRealityFrameSprite(int reality)
	{
		return this.IconSpriteTable[this.ArtistCardRareFrameNames[reality]];
	}

	internal Sprite GetAttributeIconSprite(int attribute)
	{
		return this.IconSpriteTable[this.ArtistAttributeIconNames[attribute]];
	}

	
}
