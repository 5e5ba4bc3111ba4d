/*
 * Loads the Main scene additively one frame after the loader starts.
 */
using UniRx;
using UnityEngine.SceneManagement;

namespace SplashScreen.View
{

	public class LoaderView : UnityEngine.MonoBehaviour
	{
		public void Start()
		{
			Observable.NextFrame().Subscribe(_ => { SceneManager.LoadScene("Main", LoadSceneMode.Additive); });
		}
	}

}
