/*
 * Fades a group of UI images and texts by setting only the alpha of each non-null entry, so their
 * colours stay the same; for example, 0.5 makes every listed element half transparent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogPanelView : MonoBehaviour {

	[SerializeField]
	private List<Image> Sprites;

	[SerializeField]
	private List<Text> Texts;

	#region Public

	#endregion

	internal void SetAlpha(float alpha) {
		for( int i = 0 ; i < Sprites.Count ; i++ ) {
			if( Sprites[i] != null ) {
				var color = Sprites[i].color;
				color.a = alpha;
				Sprites[i].color = color;
			}
		}
		for( int i = 0 ; i < Texts.Count ; i++ ) {
			if( Texts[i] != null ) {
				var color = Texts[i].color;
				color.a = alpha;
				Texts[i].color = color;
			}
		}
	}
}
