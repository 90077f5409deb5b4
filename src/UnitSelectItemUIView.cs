/*
 * View for one unit entry. It shows the unit name, the page number marker and one card per youkai
 * slot, reading all data through its UnitSelectItemUIController. Card taps are turned back into
 * youkai ids and passed to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitSelectItemUIView : MonoBehaviour
{
    private UnitSelectItemUIController UIController;
    [SerializeField] private Text UnitNameText;
    [SerializeField] private GameObject[] UnitNumbers;
    [SerializeField] private ArtistYoukaiCardController[] CardControllers;

    public void Init(UnitSelectItemUIController controller, int pageIndex)
    {
        this.UIController = controller;  
        // Activates the number marker at pageIndex. The other markers are left in their current
        // state.
        this.UnitNumbers[pageIndex].SetActive(true);
        this.UpdateContent();
    }

    private void UpdateContent()
    {
        this.SetUnitName(this.UIController.UnitName);
        // Each card slot reads the id at the same index, so UnitYoukaiIDs must have at least as
        // many entries as there are cards. If there are no ids or the lookup fails, a newly
        // constructed UserYoukai fills the slot.
        for (int i = 0; i < this.CardControllers.Length; i++)
        {
            UserYoukai youkaiData = null;
            if (this.UIController.UnitYoukaiIDs != null)
            {
                youkaiData = Singleton<UserDataManager>.Instance.GetUserYoukai(this.UIController.UnitYoukaiIDs[i]);
            }
            if (youkaiData == null)
            {
                youkaiData = new UserYoukai();
            }
            this.CardControllers[i].Init(youkaiData.id, false, false, false, false, false, null, false);
        }
    }

    public void OnClick(int number)
    {
        // Turns the tapped card's slot number into that slot's youkai id before forwarding it.
        this.UIController.OnClick(this.UIController.UnitYoukaiIDs[number]);
    }

    public string GetUnitName()
    {
        return this.UnitNameText.text;
    }

    public void SetUnitName(string text)
    {
        this.UnitNameText.text = text;
    }
}
