/*
 * End-of-level screen that waits five seconds, then has the server send a launch-level command to
 * clients and server.
 */
using UnityEngine;

public class MenuEndLevel : MenuModel
{
	public override void Activate()
	{
		_currentTime = 0;
	}
	public override void Deactivate()
	{
		_currentTime = 0;
	}
	
	public override void UpdateMenu()
	{
	    _currentTime += Time.deltaTime;
        if(_currentTime > _timeToSwitch && NetworkManager.Instance.IsServer)
		{
            NetworkManager.Instance.ClientAndServerCommand(new LaunchLevelCommand { Level = "level0" });
		}
	}

    float _timeToSwitch = 5f;
    float _currentTime;

}
