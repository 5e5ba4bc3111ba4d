using UnityEngine;

namespace Shared.View
{
	/// <summary>
	/// A screen or part of one that is shown and hidden whole.
	/// </summary>
	public class View : MonoBehaviour
	{
		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Desactivate()
		{
			gameObject.SetActive(false);
		}
	}
}
