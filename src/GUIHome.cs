/*
 * Defines a home screen type that adds only an empty constructor to GUIMainMiddle.
 */
using UnityEngine;

public class GUIHome : GUIMainMiddle
{
	public GUIHome()
	{

	}
}
