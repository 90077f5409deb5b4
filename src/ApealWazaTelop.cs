/*
 * Shows a short caption when an audience member reacts to an artist. LoadIcons fills two icon
 * caches keyed by id: audience faces arrive through asynchronous load callbacks, and artist card
 * icons are read from an atlas. Each SetAffinitySetting call scores one reaction, and keeps it
 * only if its weight is higher than the reaction already held in CurrentAffinitySetting. A kept
 * reaction restarts a short delayed coroutine, which draws the caption from that shared setting,
 * plays a sound, clears the setting and hides the object two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ApealWazaTelop : MonoBehaviour
{
	[SerializeField]
	private Image TelopImage;

	[SerializeField]
	private GameObject AffinityRootObject;
	[SerializeField]
	private GameObject[] PlusObjects;
	[SerializeField]
	private GameObject InsturumentsObject;
	[SerializeField]
	private GameObject ArtistObject;
	[SerializeField]
	private GameObject AudienceObject;

	[SerializeField]
	private Image InstrumentsImage;
	[SerializeField]
	private Image ArtistIconImage;
	[SerializeField]
	private Image ArtistBGImage;
	[SerializeField]
	private Image ArtistFrameImage;
	[SerializeField]
	private Image ArtistAttributeImage;
	[SerializeField]
	private Image AudienceImage;

	/// <summary>
	/// Indexed by the instrument model's Category() value when the instrument icon is drawn.
	/// </summary>
	[SerializeField]
	private Sprite[] InstrumentIcons = new Sprite[8];
	/// <summary>
	/// Indexed by AffinityLevel (1 to 3); element 0 is never read.
	/// </summary>
	[SerializeField]
	private Sprite[] TelopTextures;
	/// <summary>
	/// This array and the next two are indexed by the artist youkai's attribute value.
	/// </summary>
	[SerializeField]
	private Sprite[] ArtistCardBGs;
	[SerializeField]
	private Sprite[] ArtistCardFrames;
	[SerializeField]
	private Sprite[] ArtistCardAttributes;
	/// <summary>
	/// Hidden whenever loading starts or a new reaction is accepted, before the caption is redrawn.
	/// </summary>
	[SerializeField]
	private GameObject[] DeactiveObjects;

	/// <summary>
	/// Filled by CoLoadIcons and read by CoWaitStart; a youkai id missing here makes the indexer in
	/// CoWaitStart throw.
	/// </summary>
	private Dictionary<int, Sprite> ArtistYoukaiIconCaches = new Dictionary<int, Sprite>();
	private Dictionary<int, Sprite> AudienceYoukaiIconCaches = new Dictionary<int, Sprite>();

	/// <summary>
	/// Holds the single strongest reaction waiting to be shown; Clear resets its weight to 0, so
	/// any scored reaction can replace it afterwards.
	/// </summary>
	private class AffinitySetting
	{
		public bool IsFavoriteInstrument;
		public bool IsFavoriteArtist;
		public bool IsFrontPosition;
		public int AffinityLevel;
		public int AffinityWeight;

		public MasterData.AudienceYoukai AudienceYoukai;
		public UserYoukai ArtistYoukai;

		public void Clear()
		{
			IsFavoriteInstrument = false;
			IsFavoriteArtist = false;
			IsFrontPosition = false;
			AffinityLevel = 0;
			AffinityWeight = 0;

			AudienceYoukai = null;
			ArtistYoukai = null;
		}
	}

	private AffinitySetting CurrentAffinitySetting = new AffinitySetting();

	private Coroutine CoStartCoroutine;

	readonly string SmallCardPathCommonName = "YAListIcon_";
	const string GuestFacePath = "GuestFace_";
	/// <summary>
	/// Indexed by AffinityLevel, so the sound matches how many of the three conditions held; index
	/// 0 is never played.
	/// </summary>
	readonly string[] ApealSeCueNames = {
		null,        // なし
		"external_InGame_SE_MEM_124", // 1つ
		"external_InGame_SE_MEM_125", // 2つ
		"external_InGame_SE_MEM_126", // 3つ
	};

	public void LoadIcons(MasterData.AudienceYoukai[] audienceYoukais, UserYoukai[] artistYoukais)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < DeactiveObjects.Length; i++)
		{
			DeactiveObjects[i].SetActive(false);
		}

		StartCoroutine(CoLoadIcons(audienceYoukais, artistYoukais));
	}

	private IEnumerator CoLoadIcons(MasterData.AudienceYoukai[] audienceYoukais, UserYoukai[] artistYoukais)
	{
		ArtistYoukaiIconCaches.Clear();
		AudienceYoukaiIconCaches.Clear();

		// Stops at the first null entry, so audience entries after a null are not loaded.
		for (int j = 0; j < audienceYoukais.Length && audienceYoukais[j] != null; ++j)
		{
			var audienceYoukai = audienceYoukais[j];
			ImageDataManager.Instance.Load(
				ImageDataManager.Category.GuestMedal,
				GuestFacePath + audienceYoukai.FileKeyword(),
				(sprite) =>
				{
					// The sprite arrives in a callback that may fire later than this coroutine
					// ends, and the guard keeps a repeated id from throwing on Add.
					if (AudienceYoukaiIconCaches.ContainsKey(audienceYoukai.Id()) == false)
					{
						AudienceYoukaiIconCaches.Add(audienceYoukai.Id(), sprite);
					}
				});
		}

		{ // 取ってくるアイコンをKeyとしてDictionaryに登録する
			for (int i = 0; i < artistYoukais.Length; ++i)
			{
				var artistYoukai = artistYoukais[i];
				if (ArtistYoukaiIconCaches.ContainsKey(artistYoukai.youkai_id) == false)
				{
					var youkaiData = MasterData.Youkai.Get(artistYoukai.youkai_id);
					var youkaiModelData = MasterData.YoukaiModel.Get(youkaiData.YoukaiModelId());
					string uiPath = youkaiModelData.Path().Replace("/", "_");

					// 楽器レア度によってSSRに設置するアイコン変えてる
					InstrumentType instrumentType = GameManager.Instance.GetInstrumentTypeFromLevel(1);
					uiPath = SmallCardPathCommonName + uiPath;
					if (instrumentType == InstrumentType.Fourth)
					{
						uiPath += "SSR";
					}
					else
					{
						uiPath += "N";
					}

					// The atlas is initialised and awaited inside the loop, once for each artist
					// id not yet cached.
					AtlasDataManager.Instance.Init(AtlasDataManager.Category.ArtistCardS);
					while (AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS) == false)
					{
						yield return null;
					}

					var sprite = AtlasDataManager.Instance.GetSprite(AtlasDataManager.Category.ArtistCardS, uiPath);
					ArtistYoukaiIconCaches.Add(artistYoukai.youkai_id, sprite);
				}
			}
		}
	}

	public void SetAffinitySetting(bool isFavoriteInstrument, bool isFavoriteArtist, bool isFrontPosition, MasterData.AudienceYoukai audienceYoukai, UserYoukai artistYoukai)
	{
		#region アピールわざの親和度計算式
		// 親和度が高いアピールわざから表示したいので、
		// 親和度と親和度によって表示するか決める比重を求める.
		int affinityLevel = 0;
		int affinityWeight = 0;

		// 親和度の高さを決める.
		affinityLevel += (isFavoriteInstrument ? 1 : 0);
		affinityLevel += (isFavoriteArtist ? 1 : 0);
		affinityLevel += (isFrontPosition ? 1 : 0);

		// 親和度が高いアピールわざが表示されるようにするための、比重を決める.
		affinityWeight += (isFavoriteInstrument ? 2 : 0);
		affinityWeight += (isFavoriteArtist ? 2 : 0);
		affinityWeight += (isFrontPosition ? 1 : 0);

		// 前回表示したアピールわざの親和度よりも、
		// 今回表示するアピールわざの親和度のほうが高い場合は、更新作業を行う.
		if (CurrentAffinitySetting.AffinityWeight < affinityWeight)
		{
			CurrentAffinitySetting.AffinityWeight = affinityWeight;
			CurrentAffinitySetting.AffinityLevel = affinityLevel;
			CurrentAffinitySetting.IsFavoriteInstrument = isFavoriteInstrument;
			CurrentAffinitySetting.IsFavoriteArtist = isFavoriteArtist;
			CurrentAffinitySetting.IsFrontPosition = isFrontPosition;
			CurrentAffinitySetting.AudienceYoukai = audienceYoukai;
			CurrentAffinitySetting.ArtistYoukai = artistYoukai;

			// 現在動作中のコルーチンを解除.
			if (CoStartCoroutine != null)
			{
				// Cancels the pending redraw, so only the newest stronger reaction is shown once
				// the delay ends.
				StopCoroutine(CoStartCoroutine);
				CoStartCoroutine = null;
			}
			gameObject.SetActive(true);
			for (int i = 0; i < DeactiveObjects.Length; i++)
			{
				DeactiveObjects[i].SetActive(false);
			}
			// アピールわざの表示アニメーション用のコルーチンを実行.
			CoStartCoroutine = StartCoroutine(CoWaitStart(0.1f, CurrentAffinitySetting));
		}
		#endregion
	}

	private IEnumerator CoWaitStart(float waitSeconds, AffinitySetting affinity)
	{
		yield return new WaitForSeconds(waitSeconds);

		gameObject.SetActive(affinity.AffinityLevel > 0);
		TelopImage.gameObject.SetActive(affinity.AffinityLevel > 0);
		AffinityRootObject.gameObject.SetActive(affinity.AffinityLevel > 0);
		InsturumentsObject.SetActive(affinity.IsFavoriteInstrument);
		ArtistObject.SetActive(affinity.IsFavoriteArtist);
		AudienceObject.SetActive(affinity.IsFrontPosition);

		// The first plus sign sits after the instrument icon and appears only when at least one
		// other condition also holds.
		PlusObjects[0].SetActive(affinity.IsFavoriteInstrument && affinity.AffinityLevel > 1);
		PlusObjects[1].SetActive(affinity.IsFavoriteArtist && affinity.IsFrontPosition);

		if (affinity.AffinityLevel > 0)
		{
			TelopImage.sprite = TelopTextures[affinity.AffinityLevel];
		}

		var youkaiData = MasterData.Youkai.Get(affinity.ArtistYoukai.youkai_id);
		if (affinity.IsFavoriteInstrument)
		{
			// Clamped to 0..4 so the index always falls inside the five instrument model ids
			// below.
			var instrumentIndex = Mathf.Clamp(affinity.ArtistYoukai.instrument, 0, 4);
			var insts = new[] {
				youkaiData.InstrumentModelId(),
				youkaiData.InstrumentModelId2(),
				youkaiData.InstrumentModelId3(),
				youkaiData.InstrumentModelId4(),
				youkaiData.InstrumentModelId5(),
			};
			var inst = MasterData.InstrumentModel.Get(insts[instrumentIndex]);
			InstrumentsImage.sprite = InstrumentIcons[inst.Category()];
		}
		if (affinity.IsFavoriteArtist)
		{
			var youkaiAttribute = youkaiData.YoukaiAttribute();
			ArtistBGImage.sprite = ArtistCardBGs[youkaiAttribute];
			ArtistFrameImage.sprite = ArtistCardFrames[youkaiAttribute];
			ArtistAttributeImage.sprite = ArtistCardAttributes[youkaiAttribute];
			ArtistIconImage.sprite = ArtistYoukaiIconCaches[affinity.ArtistYoukai.youkai_id];
		}
		if (affinity.IsFrontPosition)
		{
			AudienceImage.sprite = AudienceYoukaiIconCaches[affinity.AudienceYoukai.Id()];
		}

		if (affinity.AffinityLevel > 0)
		{
			// SEの再生.
			SoundManager.Instance.PlaySe(ApealSeCueNames[affinity.AffinityLevel]);

			// 2秒後に非表示にする
			StartCoroutine(CoHideTelop(2.0f));
		}

		// Resets the weight to 0, so the next scored reaction with a nonzero weight is shown
		// again.
		affinity.Clear();
		CoStartCoroutine = null;
	}

	private IEnumerator CoHideTelop(float waitSeconds)
	{
		yield return new WaitForSeconds(waitSeconds);
		gameObject.SetActive(false);
	}
}
