/*
 * Draws one unit row in the unit list. It shows an empty placeholder or the unit's number sprite,
 * its summed HP, performance and technique as digit images, its name, and one card for each
 * youkai. Each UpdateListItem call rebuilds the cards and stores callbacks that the name edit and
 * icon tap handlers use later. A shared tap lock, supplied by the owner through two callbacks,
 * keeps one name edit dialog open at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitSelectListItem : MonoBehaviour
{
    [SerializeField] private GameObject EmptyUnitObject;
    [SerializeField] private GameObject UnitDetailObject;
    [SerializeField] private Image UnitNumberImage;
    [SerializeField] private List<Image> HpNumberImageList;
    [SerializeField] private List<Image> PerformanceNumberImageList;
    [SerializeField] private List<Image> TechnicNumberImageList;
    [SerializeField] private Text UnitNameText;
    [SerializeField] private Transform[] YoukaiCardPositions;
    [SerializeField] private ArtistYoukaiCardController PrefabYoukaiCard;
    [SerializeField] private Sprite[] SpriteUnitNumbers;
    private System.Action<int, string> SaveUnitNameCallback;
    private System.Action<int> CallbackClickYoukaiImage;
    private System.Func<bool> IsTapBanCallback;
    private System.Action<bool> SetIsTapCallback;
    private UserUnit UnitData;
    private bool IsTapUnitName;

    /// <summary>
    /// Fixed at five slots. UpdateListItem indexes it by YoukaiCardPositions, so there can be at
    /// most five positions.
    /// </summary>
    private ArtistYoukaiCardController[] YoukaiCardControllerList = new ArtistYoukaiCardController[5];

    /// <summary>
    /// Highest digit count the stat images display. Larger totals are shown as 99999.
    /// </summary>
    private readonly int DigitMax = 5;

    public void UpdateListItem(UserUnit unitData, System.Action<int, string> saveUnitNameCallback, System.Action<int> callbackClickYoukaiImage, System.Func<bool> isTapBanCallback, System.Action<bool> setIsTapCallback)
    {
        CallbackClickYoukaiImage = callbackClickYoukaiImage;
        IsTapBanCallback = isTapBanCallback;
        SetIsTapCallback = setIsTapCallback;

        // Cards are destroyed and instantiated again on every update, even for an empty unit, so a
        // reused row never keeps cards from its previous unit.
        for (int i = 0; i < YoukaiCardPositions.Length; i++)
        {
            if (YoukaiCardControllerList[i] != null)
            {
                Destroy(YoukaiCardControllerList[i].gameObject);
            }
            var card = Instantiate(PrefabYoukaiCard);
            card.gameObject.transform.SetParent(YoukaiCardPositions[i], false);
            YoukaiCardControllerList[i] = card;
        }

        // For a null unit, the placeholder is shown and UnitData and SaveUnitNameCallback keep
        // whatever values they had before.
        if (unitData == null)
        {
            EmptyUnitObject.SetActive(true);
            UnitDetailObject.SetActive(false);
        }
        else
        {
            UnitData = unitData;
            SaveUnitNameCallback = saveUnitNameCallback;
            EmptyUnitObject.SetActive(false);
            UnitDetailObject.SetActive(true);
            // The number sprite is indexed by unit_no directly, while the default name shows
            // unit_no + 1.
            UnitNumberImage.sprite = SpriteUnitNumbers[unitData.unit_no];

            int hp = 0;
            int performance = 0;
            int technique = 0;
            // Sums each youkai's stats across the unit. For example, two members with HP 120 and
            // 80 give 200.
            for (int i = 0; i < unitData.user_youkai_ids.Length; i++)
            {
                UserYoukai user = Singleton<UserDataManager>.Instance.GetUserYoukai(unitData.user_youkai_ids[i]);
                hp += user.hp;
                performance += user.performance;
                technique += user.technique;
            }

            StartCoroutine(SetNumberImage(HpNumberImageList, hp));
            StartCoroutine(SetNumberImage(PerformanceNumberImageList, performance));
            StartCoroutine(SetNumberImage(TechnicNumberImageList, technique));
            SetUnitName(unitData);
            SetYoukaiCard(unitData.user_youkai_ids);
        }
    }
    private IEnumerator SetNumberImage(List<Image> baseImageList, int number)
    {
        int digitNumber = number.ToString().Length;

        // Clamps by digit count. For example, 123456 has six digits and is drawn as 99999, while
        // 99999 itself passes through unchanged.
        if (digitNumber > DigitMax)
        {
            yield return StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(baseImageList, 99999, SpriteTextCategory.Page, null));
        }
        else
        {
            yield return StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(baseImageList, number, SpriteTextCategory.Page, null));
        }
        // Runs only after the number coroutine has finished, so each digit image is resized to the
        // sprite it ended up with.
        for (int i = 0; i < baseImageList.Count; i++)
        {
            baseImageList[i].SetNativeSize();
        }
        yield break;
    }

    private void SetUnitName(UserUnit unitData)
    {
        var name = unitData.name;
        if (string.IsNullOrEmpty(name))
        {
            // A unit without a name gets a numbered default. unit_no 0 becomes 1 in the formatted
            // text.
            UnitNameText.text = string.Format(TextDatabase.Get("UNITSELECT_DEFAULT_UNITNAME"), unitData.unit_no + 1);
        }
        else
        {
            UnitNameText.text = name;
        }
    }

    private void SetYoukaiCard(int[] youkaiIdList)
    {
        int index = 0;
        // Fills cards up to the shorter of the id list and the card array. The second loop then
        // hides the remaining cards, so four ids leave card 4 hidden.
        for (; index < youkaiIdList.Length && index < YoukaiCardControllerList.Length; index++)
        {
            YoukaiCardControllerList[index].Init(youkaiIdList[index], false, false, false, false, false, null, true);
            YoukaiCardControllerList[index].gameObject.SetActive(true);

            UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIdList[index]);
            MasterData.Youkai youkaiData = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
            // Builds the skill text for the youkai's skill at its current level, with the color
            // argument set to white.
            var camp = YoukaiSkillParameterDatabase.GetUnitSelectSkillDescriptionFromIdAndLevel(youkaiData.YoukaiSkillId(), userYoukai.skill_level, "#ffffff");
            YoukaiCardControllerList[index].SetSkillDescriptionText(camp);
        }

        for (; index < YoukaiCardControllerList.Length; index++)
        {
            YoukaiCardControllerList[index].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The owner's ban check and SetIsTapCallback(true) stop other rows from opening their own
    /// dialog. Both the confirm path and the cancel path release the lock with
    /// SetIsTapCallback(false).
    /// </summary>
    public void OnTapUnitNameEditButton()
    {
        if (IsTapBanCallback())
        {
            return;
        }
        SetIsTapCallback(true);
        IsTapUnitName = false;

        DialogController dialog = null;
        dialog = DialogController.StartUnitSelectUnitNameChangeView(UnitNameText.text, UnitData.unit_no, (name) =>
        {
            // IsTapUnitName is reset when the dialog opens and set by whichever button fires
            // first, so repeated presses of OK or cancel are handled only once.
            if (IsTapUnitName)
            {
                return;
            }
            IsTapUnitName = true;
            UnitNameText.text = name;

            if (SaveUnitNameCallback != null)
            {
                SaveUnitNameCallback(UnitData.unit_no, name);
            }
            dialog.CloseDialog();
            SetIsTapCallback(false);
        },
        () =>
        {
            if (IsTapUnitName)
                return;

            IsTapUnitName = true;
            dialog.CloseDialog();
            SetIsTapCallback(false);
        });
    }

    public ArtistYoukaiCardController[] GetYoukaiCardControllerList()
    {
        return YoukaiCardControllerList;
    }

    public void OnClickYoukaiIcon(GameObject obj)
    {
        int listIndex = 0;
        for (int i = 0; i < YoukaiCardControllerList.Length; i++)
        {
            // Matches the tapped object to its slot. An object that matches no card leaves
            // listIndex at 0.
            if (YoukaiCardControllerList[i].gameObject == obj)
            {
                listIndex = i;
                break;
            }
        }

        // Card slot order follows user_youkai_ids, so the slot index selects the youkai id passed
        // to the callback.
        int id = UnitData.user_youkai_ids[listIndex];
        if (CallbackClickYoukaiImage != null)
        {
            CallbackClickYoukaiImage(id);
        }
    }
}
