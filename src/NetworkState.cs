/*
 * Holds the position that the server copies from an object and sends out.
 */
using UnityEngine;
using System;

[Serializable]
public class NetworkState
{
	public Vector3 Position; 
}
