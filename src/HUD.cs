using UnityEngine;

public class HUD : MonoBehaviour {
	public TimeGauge _timeGauge;
	public TextMesh _winLevel;
	public TextMesh _nextLevel;


	// Use this for initialization
	void Awake()
	{
		_timeGauge.gameObject.active = false;
		_winLevel.renderer.enabled = false;
		_nextLevel.renderer.enabled = false;
	}


	public void StartGame(float levelDuration)
	{
		Debug.Log(levelDuration);
		_winLevel.renderer.enabled = false;
		_nextLevel.renderer.enabled = false;
	}
	

	public void UpdateHUD (float time)
	{
		
	}

	public void EndGame()
	{
		_timeGauge.gameObject.active = false;
	}

	public void WinGame(bool win)
	{
		if(win)
			_winLevel.text = "Congratulations";
		else
			_winLevel.text = "You Fail";

		_winLevel.renderer.enabled = true;
		_nextLevel.renderer.enabled = true;
	}
}
