/*
 * Empty data class holding no state, with only a parameterless constructor.
 */
using UnityEngine;

public class ListData
{
	public ListData ()
	{
		
	}
}
