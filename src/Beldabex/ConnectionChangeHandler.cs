/*
 * Subscribes to ConnectionVerifier in Start and, whenever the state becomes OFFLINE, queues a
 * NetworkConnection error on the shared BeldabexErrorHandler. The handler's duplicate check keeps
 * repeated drops from stacking.
 */
using Alvotia.Network;
using Alvotia;
using UnityEngine;

namespace Beldabex
{
	[RequireComponent(typeof(BeldabexErrorHandler))]
	public class ConnectionChangeHandler : MonoBehaviour
	{
		protected void Start()
		{
			ConnectionVerifier.connectionStateChanged += OnConnectionStateChanged;
		}

		protected void OnConnectionStateChanged(ConnectionState state)
		{
			if(state == ConnectionState.OFFLINE)
			{
				BeldabexErrorHandler.Instance.HandleError(BeldabexErrorHandler.ErrorType.NetworkConnection);
			}
		}
	}
}
