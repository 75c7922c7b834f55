/*
 * Networked player. The instance whose Owner matches the local id reads the keyboard each physics
 * step and sends the input to the server. Only the server turns the stored PlayerInput into a
 * force. On the server, entering the trigger of an active level element with the same player id
 * destroys the player and ends the game with this player as the loser. Once arrived, the player
 * neither sends input nor moves.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

/// <summary>
/// Carried inside UpdateInputCommand to the server.
/// </summary>
[Serializable]
public class PlayerInput
{
    // Player input (sent by clients and server)
    public Vector3 MoveInput;
}

public class Player : MonoBehaviour
{
    public Sprite[] Sprites;


	private bool _isArrived ;
	public PlayerInput PlayerInput;

	/// <summary>
	/// Compared with Main.Instance().IdPlayer to decide which instance reads local keys.
	/// </summary>
	public Guid Owner;

	/// <summary>
	/// Indexes Sprites and Const.playerColors, so it must stay in 0 to 3.
	/// </summary>
	public int playerIndex;


	public bool IsArrived
	{ 
		get{ return _isArrived;}
		set{ _isArrived = value;}
	}

	// Use this for initialization
	void Start () {
		_isArrived = false;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Sprites[playerIndex];
	}


	public void Kill()
	{
		NetworkManager.Instance.ClientAndServerCommand(new EndGameCommand()
		{
			indexLooser = playerIndex
		});
	}


	public float speed = 1.0f;


    public bool IsLocal = false;

	private float oldAxisX;
	private float oldAxisY;
    // Update is called once per frame
    private void FixedUpdate()
    {
		if(_isArrived) return;
		renderer.material.color = Const.playerColors[playerIndex];

        if (Owner == Main.Instance().IdPlayer)
        {
			IsLocal = true;

			// Get local input axis
			Vector3 moveInput = UpdateLocalInput();

			// Set player input state
			PlayerInput input = new PlayerInput() { MoveInput = moveInput };

			// Send input to server
			UpdateInputCommand cmdInput = new UpdateInputCommand() { PlayerId = Main.Instance().IdPlayer, Input = input };
            NetworkManager.Instance.ServerCommand(cmdInput);
        }

		if(NetworkManager.Instance.IsServer)
		{
			Vector3 moveInput = PlayerInput.MoveInput;
			// Higher drag with no input makes the body stop quickly instead of gliding.
			if(moveInput.normalized == Vector3.zero)
				rigidbody.drag = 20.0f;
			else
				rigidbody.drag = 10.0f;

			rigidbody.AddForce (moveInput * speed * Time.deltaTime);     
		}
    }

	private Vector3 UpdateLocalInput()
	{
		float inputX = 0;
		float inputY = 0;

		if ( Input.GetKey(KeyCode.LeftArrow)||Input.GetKey(KeyCode.Q) )
		{
			inputX = -1;
	
		}
		
		if ( Input.GetKey(KeyCode.RightArrow)||Input.GetKey(KeyCode.D) )
		{
			inputX = 1;
			
		}
		
		
		if ( Input.GetKey(KeyCode.UpArrow)||Input.GetKey(KeyCode.Z))
		{
			inputY = 1;
		}
		
		if (Input.GetKey (KeyCode.DownArrow)||Input.GetKey(KeyCode.S))
		{
			inputY = -1;
		}

		float finalInputX = 0;
		float finalInputY = 0;

		// Mathf.Sign returns 1 for 0, so an idle axis takes this branch and yields 0. With key
		// values of exactly -1, 0 or 1 the remap returns the same value; for example, 1 gives
		// InverseLerp(0, 0.4, 1), which clamps to 1.
		if(Mathf.Sign(inputX) > 0) // right
		{
			if(inputX - oldAxisX >= 0) // input more strong 
				finalInputX = Mathf.InverseLerp(0,0.4f,inputX);
			else
				finalInputX = Mathf.InverseLerp(0.6f,1f,inputX);
		}
		else
		{
			if(inputX - oldAxisX <= 0) // input more stron 
				finalInputX = -Mathf.InverseLerp(0,-0.4f,inputX);
			else
				finalInputX = -Mathf.InverseLerp(-0.6f,-1f,inputX);
		}

		if(Mathf.Sign(inputY) > 0) // up
		{
			if(inputY - oldAxisY >= 0) // input more strong 
				finalInputY = Mathf.InverseLerp(0,0.4f,inputY);
			else
				finalInputY = Mathf.InverseLerp(0.6f,1f,inputY);
		}
		else
		{
			if(inputY - oldAxisY <= 0) // input more stron 
				finalInputY = -Mathf.InverseLerp(0,-0.4f,inputY);
			else
				finalInputY = -Mathf.InverseLerp(-0.6f,-1f,inputY);
		}


		// remap analogic for more precise control
		Vector3 moveInput = new Vector3( finalInputX,0,finalInputY);
		
		// A diagonal has magnitude about 1.41 and is normalized to 1, so it is no faster than a
		// straight move.
		if ( moveInput.magnitude > 1.0f )
			moveInput = moveInput.normalized;


		// Kept for the next call's direction check.
		oldAxisX = inputX;
		oldAxisY = inputY;

		return moveInput;
	}

    private void OnTriggerEnter(Collider other)
    {
		if(NetworkManager.Instance.IsServer)
		{
			LevelElement laser = other.gameObject.GetComponent<LevelElement>();

			Debug.Log ("Trigger entered by: " + playerIndex);
			Debug.Log ("Laser is: " + laser.IdPlayer);
			Debug.Log ("Laser is Active: " + laser.Active);

			// Only elements owned by the same player id kill the player, and lasers only during
			// their on phase.
			if(laser.IdPlayer == playerIndex && laser.Active)
			{
				DestroyPlayerCommand cmdDestroy = new DestroyPlayerCommand()
				{
					Guid = Owner
				};
				NetworkManager.Instance.ServerCommand(cmdDestroy);
				Kill();
			}
		}
    }
}
