/*
 * Connection screen that moves to the lobby once connected, hosting as server, or when networking
 * is disabled.
 */
using UnityEngine;

public class MenuIP : MenuModel
{
	public override void Activate()
	{

	}
	public override void Deactivate()
	{
	}
	
	public override void UpdateMenu()
	{
		if (NetworkManager.Instance.ConnectionState == ConnectionState.Connected ||
			NetworkManager.Instance.ConnectionState == ConnectionState.Server ||
			Const.UseNetwork == false)
		{
			MenuManager.Instance().LaunchMenu(MenuManager.TYPE_MENU.LOBBY);
		}
	}
}
