/*
 * Shows or hides the combo score bonus. UpdateDsp acts only when the value changes: it passes a
 * positive value to the effect and hides the object for zero or less.
 */
using UnityEngine;

public class ComboScorePlus : MonoBehaviour
{
	[SerializeField]
	private ComboScorePlusEffect ComboScorePlusEffect;

	/// <summary>
	/// Starts at 0, so an initial 0 causes no update.
	/// </summary>
	private int ScorePlusPre;

	void Start()
	{
		SetActive(false);
	}

	internal void InitSetting()
	{
	}
	
	internal void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}
	
	internal void UpdateDsp(int ScorePlus)
	{
		if( ScorePlus != ScorePlusPre)
		{
			ScorePlusPre = ScorePlus;

			bool isActive = false;
			if(ScorePlus > 0)
			{
				this.ComboScorePlusEffect.SetScorePlus(ScorePlus);
				isActive = true;
			}
			SetActive(isActive);
		}
	}
}
