/*
 * Indexed UI data access; SetData returns the interface, so calls can be chained.
 */
using UnityEngine;

namespace SybeVel
{
	public interface IUiGetSet
	{


		// Methods

		IUiGetSet SetData (int idx, object data);

		string GetData (int idx);
	}
}
