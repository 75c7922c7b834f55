using UnityEngine;

public class CameraManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.position = new Vector3(Const.sizeMap.x/2 - 0.5f,10,Const.sizeMap.y / 2 - 0.5f);
		camera.orthographicSize = Const.sizeMap.y / 2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
