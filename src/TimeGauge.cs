/*
 * Gauge bar that shrinks its x scale in proportion to the current time over the maximum set by
 * InitValue. The starting scale is captured in Awake.
 */
using UnityEngine;

public class TimeGauge : Gauge {
	private float _timeMax = 0;
	private float _currentTime = 0;
	

	// Mesh properties
	private float _height;
	private float _width;
	private Vector3 _startScale;

	private void Awake() 
	{
		transform.renderer.material.color = new Color(0.69f,0.96f,0.17f);

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh mesh = meshFilter.mesh;
		
		_height = mesh.vertices[1].z - mesh.vertices[0].z;
		_width = mesh.vertices[3].x - mesh.vertices[0].x;

		_startScale = transform.localScale;
	
	}

	public void InitValue(float timeMax, float width, float height)
	{
		_timeMax = timeMax;
		_currentTime = 0;
	}

	public override void SetValue(float value)
	{
		_currentTime = value;

		if(_currentTime < 0)
			_currentTime = 0;

		// Example: timeMax 60 and value 15 give a ratio of 25, which scales x to a quarter of its
		// starting size.
		float ratio = _currentTime*100/_timeMax;
		transform.localScale = new Vector3(_startScale.x * (ratio/100),_startScale.y,_startScale.z);
		transform.renderer.material.color = new Color(0.69f,0.96f,0.17f);
	}

}
