/*
 * Base menu screen whose activation, deactivation and per-frame hooks do nothing unless
 * overridden.
 */
using UnityEngine;

public class MenuModel
{
	
	public virtual void Activate()
	{
	}
	public virtual void Deactivate()
	{
	}
	
	public virtual void UpdateMenu()
	{
	}
}
