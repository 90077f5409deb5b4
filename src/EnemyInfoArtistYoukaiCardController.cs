/*
 * Fills a small youkai card from master data. Init looks up the youkai, its model and its
 * instrument model, and picks the instrument the player has set for that youkai, or the level-one
 * instrument when the player has no entry for it. It then starts loading the card picture and
 * switches on one object in each of the six icon, background and frame arrays. ResetView switches
 * every object in those arrays off, so a reused card should be reset before Init to leave only the
 * new youkai's objects on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class EnemyInfoArtistYoukaiCardController : MonoBehaviour
{
	#region SerializeField
	[SerializeField] private Image YoukaiImage; // 「YoukaiImage」はこのGameObjectにアタッチされているImageコンポーネント

	[SerializeField] private GameObject[] AttributeIconObjects; // 属性Icon
	[SerializeField] private GameObject[] InstrumentIconRarityBgObjects; // 楽器Symbol
	[SerializeField] private GameObject[] InstrumentIconObjects; // 楽器Icon

	[SerializeField] private GameObject[] AttributeBgObjects; // 属性背景

	[SerializeField] private GameObject[] AttributeFrameObjects; // 属性Frame
	[SerializeField] private GameObject[] RarityFrameObjects; // レア度Frame
	#endregion

	#region privateフィールド
	private Youkai YoukaiData;
	private YoukaiModel YoukaiModelData;
	private InstrumentModel InstrumentModelData;
	#endregion

	#region パブリックメソッド
	internal void Init(int youkaiId)
	{
		YoukaiData = YoukaiDatabase.GetDataFromID(youkaiId);
		YoukaiModelData = Database<YoukaiModel>.Get(YoukaiData.YoukaiModelId());
		InstrumentModelData = Database<InstrumentModel>.Get(YoukaiData.InstrumentModelId());

		// Find returns null when the user's list has no entry with this id; the conditional below
		// then falls back to the level-one instrument.
		var userYoukai = Singleton<UserDataManager>.Instance
			.GetUserYoukaiList().Find(
				delegate(UserYoukai cur)
				{
					return cur.youkai_id == youkaiId;
				});

		string path = YoukaiModelData.Path().Replace("/", "_");
		InstrumentType currentInstrument =
			userYoukai != null
				? (InstrumentType)userYoukai.instrument
				: Singleton<GameManager>.Instance
				.GetInstrumentTypeFromLevel((int)InstrumentDefine.Level.One);
		// カードイラスト
		path = ArtistYoukaiCardController.CreateSmallCardPath(YoukaiData,
			path, currentInstrument);
		StartCoroutine(Singleton<ArtistYoukaiIconManager>.Instance
			.GetArtistCardYoukaiSprite(YoukaiImage, path));

		var instrument =
			ArtistYoukaiCardController.GetInstrumentModel(YoukaiData,
				currentInstrument);

		var rarity = ArtistYoukaiCardController.GetInstrumentRarity(instrument.Id());

		// Master values are 1-based, so attribute 1 turns on element 0; a value of 0 or one larger
		// than the array length throws.
		AttributeIconObjects[YoukaiData.YoukaiAttribute() - 1]
			.SetActive(true);
		InstrumentIconRarityBgObjects[(int)rarity - 1].SetActive(true);
		// The instrument icon follows the master instrument model loaded at the top of Init, while
		// the rarity background above follows the instrument chosen as currentInstrument.
		InstrumentIconObjects[InstrumentModelData.Category() - 1]
			.SetActive(true);

		AttributeBgObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);

		AttributeFrameObjects[YoukaiData.YoukaiAttribute() - 1].SetActive(true);
		RarityFrameObjects[YoukaiData.Rarity() - 1].SetActive(true);
	}

	public void ResetView()
	{
		foreach(GameObject gameObject in AttributeIconObjects)
		{
			gameObject.SetActive(false);
		}

		foreach(GameObject gameObject in InstrumentIconRarityBgObjects)
		{
			gameObject.SetActive(false);
		}

		foreach(GameObject gameObject in InstrumentIconObjects)
		{
			gameObject.SetActive(false);
		}
		
		foreach(GameObject gameObject in AttributeBgObjects)
		{
			gameObject.SetActive(false);
		}

		foreach(GameObject gameObject in AttributeFrameObjects)
		{
			gameObject.SetActive(false);
		}

		foreach(GameObject gameObject in RarityFrameObjects)
		{
			gameObject.SetActive(false);
		}
	}
	#endregion
}
