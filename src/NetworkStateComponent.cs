/*
 * Ties a game object to a network identity. Init stores the guid and the shared state and
 * registers the component with NetworkManager, and OnDestroy removes it again. On the server, each
 * fixed step copies the transform position into the state and sends it with SendFast. UpdateState
 * does the reverse and moves the object to a received position.
 */
using UnityEngine;
using System;

[Serializable]
public class NetworkStateComponent : MonoBehaviour
{
				public Guid Guid = Guid.Empty;
				public NetworkState State;

				//Debug
				public string GuidText;

				// Use this for initialization
				void Start ()
				{

				}

				public void Init (NetworkState state, Guid guid)
				{
					Debug.Log ("Init NetworkStateComponent : " + guid);
					Guid = guid;
					State = state;
					NetworkManager.Instance.RegisterNetworkStateComponent (this);
					GuidText = Guid.ToString ();
				}

				void OnDestroy ()
				{
					Debug.Log ("OnDestroy NetworkStateComponent : " + Guid);
					NetworkManager.Instance.NetworkStates.Remove (this);
				}

				void FixedUpdate ()
				{
					GuidText = Guid.ToString ();
					// Guid stays empty until Init runs, so a component that was never initialized
					// neither writes nor sends anything.
					if (Guid == Guid.Empty) {
						return;
					}

					if (NetworkManager.Instance.ConnectionState == ConnectionState.Server) {
						UpdateServer ();
					}
				}

				/// <summary>
				/// Client computation of the component
				/// </summary>
				void UpdateClient ()
				{
								
				}

				/// <summary>
				/// Server computation of the component
				/// </summary>
				void UpdateServer ()
				{
								// With an offset of 1, frameCount % 1 is always 0, so the early
								// return never fires and the state goes out every fixed step. An
								// offset of 3 would send only on every third frame.
								int frameOffset = 1;

								if (Time.frameCount % frameOffset != 0) {
												return;
								}

								// State is the same object that was passed to Init, so this write
								// is visible to anything else holding that reference.
								State.Position = transform.position;

								NetworkManager.Instance.SendFast (Guid, State);
				}

				/// <summary>
				/// Applies changes / New state of the component network side
				/// </summary>
				public void UpdateState (NetworkState state)
				{
					transform.position = state.Position;
				}
}
