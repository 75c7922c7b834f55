/*
 * Editor grid cell that remembers whether it is ground or wall and shows this by color, grey for
 * wall and white for ground. Clicking the cell flips it between the two.
 */
using UnityEngine;

public class EditorTile : MonoBehaviour {

	private Const.TYPE_TILE _type;

	public Const.TYPE_TILE Type
	{
		get { return _type;}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetType(Const.TYPE_TILE type)
	{
		_type = type;
		switch(_type)
		{
		case Const.TYPE_TILE.WALL:
			renderer.material.color = Color.grey;
			break;
		case Const.TYPE_TILE.GROUND :
			renderer.material.color = Color.white;
			break;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUp()
	{
		SetType((_type == Const.TYPE_TILE.GROUND)?Const.TYPE_TILE.WALL:Const.TYPE_TILE.GROUND);
	}
}
