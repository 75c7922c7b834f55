/*
 * Extension method that finds the NetworkStateComponent on a game object and initializes it with
 * the given guid and state. If the object has no such component, it logs an error and returns, and
 * nothing is registered.
 */
using UnityEngine;
using System;

public static class NetworkStateHelper {

				public static void InitNetworkStateCmp(this GameObject obj, Guid guid, NetworkState state)
				{
								NetworkStateComponent nsc = obj.GetComponent<NetworkStateComponent>();
								
								if(nsc == null)
								{
											Debug.LogError("Couldn't find a NetworkStateComponent to initialize on object " + obj.name);
											return;
								}
								
	          nsc.Init(state, guid);
				}
}
