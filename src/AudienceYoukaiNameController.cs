/*
 * Places and reveals up to three guest name plates for audience characters. Init loads each
 * plate's sprite asynchronously by the character's file keyword and stores the guest count.
 * StartAppearance later sets one plate's X from the layout for that count, shows the plate after a
 * delay and can play two sound effects. EndAppearance hides the plate again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AudienceYoukaiNameController : ControllerBase {

	[SerializeField]
	AudienceYoukaiNameOneController[] OneController;

	static readonly float[] AudienceNamePositionXSolo = new float[]{0};
	static readonly float[] AudienceNamePositionXDuet = new float[]{-350, 350};
	static readonly float[] AudienceNamePositionXTrio = new float[]{0, -650, 650};
	int TotalCount;
	readonly float AppearanceTime;
	/// <summary>
	/// Indexed by TotalCount: 1 gives {0}, 2 gives {-350, 350}, and 3 or 0 give {0, -650, 650}. The
	/// inner index is the plate slot.
	/// </summary>
	List<float[]> AudienceNamePositionXList;

	readonly string GuestNamePath;
	public AudienceYoukaiNameController(){
		AppearanceTime = 1.5f;

		List<float[]> list = new List<float[]>();
		list.Add(AudienceNamePositionXTrio);
		list.Add(AudienceNamePositionXSolo);
		list.Add(AudienceNamePositionXDuet);
		list.Add(AudienceNamePositionXTrio);

		AudienceNamePositionXList = list;

		GuestNamePath = "GuestName_";
	}

	//---------------------------------------------
	internal void Init(int count, int[] audienceIds, float screenPosYAdjust){
		TotalCount = count;
		// Slot i of audienceIds maps to OneController[i]. An id of 0 or less leaves that plate's
		// sprite as it was.
		for(int i = 0; i < audienceIds.Length; ++i){
			if(audienceIds[i] > 0){
				MasterData.AudienceYoukai data = Database<MasterData.AudienceYoukai>.Get(audienceIds[i]);
				SetSprite(GuestNamePath + data.FileKeyword(), OneController[i]);
			}
		}

		Vector3 pos = gameObject.transform.localPosition;
		// Only Y is scaled. For example, a local y of 200 with an adjust of 0.9 becomes 180.
		pos.y *= screenPosYAdjust;
		gameObject.transform.localPosition = pos;

	}

	void SetSprite(string name, AudienceYoukaiNameOneController controller){
		// The sprite arrives through the callback, so it may be assigned after Init has returned.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestName, name, (Sprite sprite) => {
			controller.SetSprite(sprite);
		});
	}

	//-----------------------------
	internal void StartAppearance(int index, bool isSeCall){
		// The plate shows AppearanceTime (1.5 s) after this call, not immediately.
		StartCoroutine( MngAppealResult( index, isSeCall) );
	}

	IEnumerator MngAppealResult(int index, bool isSeCall){
		// 妖怪のアイコンなどを表示するため、その後のタイミングで処理
		yield return new WaitForSeconds(AppearanceTime);

		// アイコン位置変更
		OneController[index].SetWindowPosX(AudienceNamePositionXList[TotalCount][index]);

		OneController[index].SetActive(true);

		// The two sounds are 0.87 s apart. Without the flag the plate appears silently.
		if(isSeCall){
			
			//	起動効果音再生
			Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.SeNameAppearAudienceEffect);
			
			// 起動演出が始まってから一定時間後に起動名表示演出を開始
			yield return new WaitForSeconds(0.87f);
			
			//	起動名効果音再生
			Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.SeNameAppearAudienceName);
		}

	}

	internal void EndAppearance(int index){
		OneController[index].SetActive(false);
	}
}
