/*
 * Heads-up display for a round. Awake hides the gauge and both texts, StartGame shows the gauge
 * and resets it for the level duration, UpdateHUD feeds it the elapsed time, and WinGame shows the
 * result text together with the next-level text.
 */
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
		_timeGauge.gameObject.active = true;
		_timeGauge.InitValue(levelDuration, 0f, 0f);
		_winLevel.renderer.enabled = false;
		_nextLevel.renderer.enabled = false;
	}
	

	public void UpdateHUD (float time)
	{
		_timeGauge.SetValue(time);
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
