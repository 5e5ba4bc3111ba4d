using UnityEngine;

/// <summary>
/// A one-shot effect such as confetti, played by its animator.
/// </summary>
public class VFXScript : MonoBehaviour
{
	[SerializeField] private Animator animator;

	public void Show()
	{
		gameObject.SetActive(true);
		animator.SetTrigger("show");
	}
}
