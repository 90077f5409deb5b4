/*
 * Fills a friend confirmation dialog from a UserProfile. Title, message and callbacks go through
 * the base class and the caution object is shown or hidden. The name, the play time texts and the
 * leader youkai card are then set from the profile.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogFriendConfirmView : DialogViewBase
{
	[SerializeField]
	private GameObject CautionMessage;

	[SerializeField]
	private Text UserName;

	[SerializeField]
	private Text PlayTimeDetail;

	[SerializeField]
	private Text PlayTime;

	[SerializeField]
	private ArtistYoukaiCardController CardController;

	#region Public methods

	internal void Init(UserProfile user, string title, string message, string time, string timeDetail, bool caution, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		SetTitle(title);
		SetMessage(message);

		PressYesCallback = callbackOnClickYes;
		PressNoCallback = callbackOnClickNo;

		CautionMessage.SetActive(caution);

		// The shown name is the nickname followed directly by the honorific text looked up by id,
		// with no separator between them.
		UserName.text = user.nickname + HonorificDatabase.GetListForHonorificID(user.honorific_id);
		PlayTime.text = time;
		PlayTimeDetail.text = timeDetail;
		// The card takes the leader's youkai id and level, so user.leader_youkai must not be null.
		CardController.Init(user.leader_youkai.youkai_id, user.leader_youkai.level, false, false);
	}
	#endregion
}
