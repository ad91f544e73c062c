/*
 * Base component whose virtual row-adding and clearing hooks do nothing unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu
{
	public class GoogleFuComponentBase : MonoBehaviour
	{
		public virtual void AddRowGeneric(List<string> input) {}
		public virtual void Clear() {}
	}
}
