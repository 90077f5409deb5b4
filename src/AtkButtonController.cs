/*
 * Shows one attack button with four direction slots, indexed 0–3: marks, affinity marks, arrows
 * and flick trigger areas. SetOmen loads the slot flags and "off" sprites and disables input.
 * StopMarkAnime freezes the active marks on "on" sprites, and SetEventTrigger arms the triggers of
 * active slots with a callback. A flick on an armed trigger reaches AtkFlickActionEnter, which
 * disarms every trigger and fires the callback once. The slot 1 mark doubles as the appeal-move
 * mark and is enlarged when the move can fire.
 */
using static MusicGameBase;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AtkButtonController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] Marks = null;
	[SerializeField]
	private GameObject[] AffinityMarks = null;
	[SerializeField]
	private GameObject AffinityRing = null;
	[SerializeField]
	private Animator[] MarkAnims = null;
	[SerializeField]
	private GameObject[] Arrows = null;
	[SerializeField]
	private GameObject[] EventTriggers = null;
	[SerializeField]
	private Image[] AffinityMarkImages = null;
	[SerializeField]
	private int TagIndex = 0;
	/// <summary>
	/// Filled in Awake from Marks. It has four entries, so Marks may hold at most four.
	/// </summary>
	private Image[] MarkImages = new Image[] { null, null, null, null };
	internal int CharaNum = 0;
	internal ScoreResult score = ScoreResult.Good;
	internal bool[] IsActives = new bool[] { false, false, false, false };
	internal bool[] IsAffinities = new bool[] { false, false, false, false };
	/// <summary>
	/// Shared by every instance as an all-off mask, so it must not be written to.
	/// </summary>
	internal static readonly bool[] IsActiveFalses = new bool[] { false, false, false, false };
	private Action<int, int, int, bool> callbackOnFlickAction = null;
	/// <summary>
	/// Size and x offset forced onto every trigger area in Awake, overriding the values set in the
	/// scene.
	/// </summary>
	private readonly Vector2 EventTriggerSize = new Vector2(400f, 300f);
	private readonly float EventTriggerPosX = 325f;
	private Vector3 SizeDeltaBase = Vector3.zero;
	private Sprite SpriteMark = null;
	private Sprite SpriteAppealMark = null;

	private void Awake()
	{
		for (int i = 0; i < this.Marks.Length; i++)
		{
			this.MarkImages[i] = this.Marks[i].GetComponent<Image>();
		}
		// Base size of the mark images, kept so slot 1 can be scaled up from it and returned to
		// it.
		this.SizeDeltaBase = this.MarkImages[0].rectTransform.sizeDelta;
		for (int j = 0; j < this.EventTriggers.Length; j++)
		{
			RectTransform rectTransform = this.EventTriggers[j].gameObject.GetComponent<RectTransform>();
			rectTransform.sizeDelta = this.EventTriggerSize;
			Vector3 localPosition = rectTransform.localPosition;
			localPosition.x = this.EventTriggerPosX;
			rectTransform.localPosition = localPosition;
		}
	}

	internal void SetMarkSprites(Sprite spriteMark)
	{
		this.SetMarkSprites(this.MarkImages, spriteMark);
	}

	private void SetMarkSprites(Image[] images, Sprite spriteMark)
	{
		for (int i = 0; i < images.Length; i++)
		{
			images[i].sprite = spriteMark;
		}
	}

	internal void SetOmen(int charaNum, bool[] isActives, bool[] isAffinities, Sprite markOff, Sprite affinityMarkOff, Sprite appealMarkOff, bool isWazaFireable)
	{
		// This only logs a warning. A shorter array leaves later slots untouched, and a longer one
		// indexes past the four-entry arrays.
		if (isActives.Length != 4)
		{
			Debug.LogWarning("設定数とアクティブ指定数が違います");
		}
		this.CharaNum = charaNum;
		// Stored by reference, so later changes to the caller's arrays show up here.
		this.IsActives = isActives;
		for (int i = 0; i < this.IsActives.Length; i++)
		{
			// Restarts mark animations that StopMarkAnime froze.
			this.MarkAnims[i].speed = 1f;
		}
		this.IsAffinities = isAffinities;
		this.SpriteMark = markOff;
		this.SpriteAppealMark = appealMarkOff;
		this.SetMarkSprites(this.MarkImages, markOff);
		this.SetMarkSprites(this.AffinityMarkImages, affinityMarkOff);
		this.SetActiveMarks(isActives, isAffinities, isWazaFireable);
		// Arrows start hidden. Callers reach them through GetDirectionArrow.
		this.SetActiveGos(this.Arrows, AtkButtonController.IsActiveFalses);
		this.SetEventTriggerInactiveAll();
	}

	internal void SetActiveMarks(bool[] isActives, bool[] isAffinities, bool isWazaFireable)
	{
		// Slot 1's affinity is shown as the ring, not a mark. Only a copy is changed, so the
		// caller's array and IsAffinities[1] keep their value.
		this.AffinityRing.SetActive(isAffinities[1]);
		isAffinities = (bool[])isAffinities.Clone();
		isAffinities[1] = false;
		this.SetActiveGos(this.Marks, isActives);
		this.SetActiveGos(this.AffinityMarks, isAffinities);
		this.SetWazaFireable(isWazaFireable);
	}

	private void SetWazaFireable(bool isWazaFireable)
	{
		Sprite sprite = null;
		float scale = 1f;
		if (!isWazaFireable)
		{
			sprite = this.SpriteMark;
		}
		else
		{
			sprite = this.SpriteAppealMark;
			// The appeal mark is drawn at 2.8 times the base mark size, and the normal mark goes
			// back to 1.
			scale = 2.8f;
		}
		Image image = this.MarkImages[1];
		image.sprite = sprite;
		image.rectTransform.sizeDelta = this.SizeDeltaBase * scale;
	}

	internal void StopMarkAnime(Sprite markOn, Sprite affinityMarkOn, Sprite appealMarkOn, bool isWazaFireable)
	{
		// Kept so later SetWazaFireable calls use the "on" sprites.
		this.SpriteMark = markOn;
		this.SpriteAppealMark = appealMarkOn;
		for (int i = 0; i < this.IsActives.Length; i++)
		{
			if (this.IsActives[i])
			{
				// Only active slots freeze. Inactive ones keep their current animator speed.
				this.MarkAnims[i].speed = 0f;
			}
		}
		this.SetMarkSprites(this.MarkImages, markOn);
		this.SetMarkSprites(this.AffinityMarkImages, affinityMarkOn);
		this.SetWazaFireable(isWazaFireable);
	}

	internal void SetEventTrigger(Action<int, int, int, bool> action)
	{
		// Only slots flagged active get a trigger area, so inactive directions cannot be flicked.
		this.SetActiveGos(this.EventTriggers, this.IsActives);
		this.callbackOnFlickAction = action;
	}

	internal void SetEventTriggerInactiveAll()
	{
		this.SetActiveGos(this.EventTriggers, AtkButtonController.IsActiveFalses);
	}

	internal void SetActiveGos(GameObject[] gos, bool[] isActives)
	{
		// Loops over the length of the flag array, so gos must be at least that long.
		for (int i = 0; i < isActives.Length; i++)
		{
			gos[i].SetActive(isActives[i]);
		}
	}

	/// <summary>
	/// Public so that UI event triggers can call it with the slot index 0–3.
	/// </summary>
	public void AtkFlickActionEnter(int directionOrder)
	{
		if (this.callbackOnFlickAction != null)
		{
			// Triggers are disarmed before the callback runs and the callback is cleared
			// afterwards. A later flick is ignored until SetEventTrigger runs again.
			this.SetEventTriggerInactiveAll();
			// The arguments are this button's TagIndex, the character number from SetOmen, the
			// slot and that slot's affinity flag.
			this.callbackOnFlickAction(this.TagIndex, this.CharaNum, directionOrder, this.IsAffinities[directionOrder]);
			this.callbackOnFlickAction = null;
		}
	}

	internal Transform GetDirectionArrow(int directionOrder)
	{
		return this.Arrows[directionOrder].transform;
	}
}
