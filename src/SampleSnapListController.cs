/*
 * Switches between a horizontal and a vertical panel on each button press and labels the button
 * with the panel now shown; Start presses it once, so the scene opens on the horizontal panel.
 */
using UnityEngine;
using UnityEngine.UI;

internal class SampleSnapListController : MonoBehaviour
{
	[SerializeField]
	GameObject HorizontalPanel;
	[SerializeField]
	GameObject VerticalPanel;
	[SerializeField]
	Text ButtonText;

	bool isChange = false;

	void Start ()
	{
		OnButton();
	}
	
	public void OnButton ()
	{
		isChange = !isChange;

		if(isChange == true)
		{
			this.HorizontalPanel.SetActive(true);

			// The button label changes only when a vertical panel is assigned.
			if(this.VerticalPanel != null)
			{
				this.VerticalPanel.SetActive(false); 
				ButtonText.text = "Horizontal";
			}
		}
		else
		{
			this.HorizontalPanel.SetActive(false); 

			if(this.VerticalPanel != null)
			{
				this.VerticalPanel.SetActive(true);
				ButtonText.text = "Vertical";
			}
		}
	}		
}
