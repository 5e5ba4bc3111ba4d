using UniRx;
using UnityEngine;

namespace Shared.Infraestructure
{
	public class InternetStatus
	{
		public bool IsDisconnected()
		{
			return Application.internetReachability == NetworkReachability.NotReachable;
		}

		/// <summary>
		/// Emits once, on the first frame the device has no network.
		/// </summary>
		public IObservable<Unit> OnConnectionLost()
		{
			return Observable.EveryUpdate()
				.First(_ => IsDisconnected())
				.AsUnitObservable();
		}
	}
}
