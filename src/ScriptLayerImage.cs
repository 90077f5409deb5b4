/*
 * A UI Image that stores a base name and reads or replaces only the alpha channel of its color.
 */
using UnityEngine;
using UnityEngine.UI;

internal class ScriptLayerImage : Image
{
	public string BaseName {
		get;
		private set;
	}

	public void SetBaseName(string baseName)
	{
		this.BaseName = baseName;
	}
	public void SetAlpha(float val)
	{
		color = new Color(color.r, color.g, color.b, val);
	}
	public float GetAlpha()
	{
		return color.a;
	}
}
