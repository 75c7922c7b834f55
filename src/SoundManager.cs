/*
 * Holds audio sources for game events and music in public fields. Nothing here assigns or plays
 * them, so other code fills the slots and triggers them.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource PlayerHit;
    public AudioSource EnterLobby;
    public AudioSource GameOver;
    public AudioSource Victory;
    public AudioSource LobbyAmbiance;
	public AudioSource Goal;
    public AudioSource StartGame;
    public AudioSource Music;
    // Use this for initialization
    void Start(){
    }
	
	// Update is called once per frame
	void Update(){
    }
}
