/*
 * Shows one entry's name and description in the detail panel. UpdateContent copies the text from
 * ArtistYoukaiSelectListData into the Text fields and turns the icon object on, but does not set
 * the icon's image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtistYoukaiDescriptionController : MonoBehaviour {
    //-----------------------------------------------------------
    // about Instpector 
    //-----------------------------------------------------------
    [SerializeField]
    private Image Icon;

    [SerializeField]
    private Text Name;

    [SerializeField]
    private Text Description;

    //-----------------------------------------------------------
    // about Method 
    //-----------------------------------------------------------
    public void UpdateContent(ArtistYoukaiSelectListData data)
    {
        this.Icon.gameObject.SetActive(true);
        this.Name.text = data.Name;
        this.Description.text = data.Description;
    }
}
