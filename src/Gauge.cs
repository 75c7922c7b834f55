/*
 * Unity component whose value reads as zero and ignores writes unless a subclass overrides both.
 */
using UnityEngine;

public class Gauge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public virtual float GetValue()
    {
        return 0;
    }

    public virtual void SetValue(float value)
    {
    }
}
