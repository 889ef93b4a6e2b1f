using UnityEngine;

// Plays the character's line at the end of a race, on the object "voices" of every race scene.
public class KoalaVoices : MonoBehaviour {
	
	public AudioSource voices;
	public AudioClip on_win_kathy;
	public AudioClip on_win_ktron;
	public AudioClip on_win_hippie;
	public AudioClip on_win_don;
	public AudioClip on_win_granny;
	public AudioClip on_win_pumpkin;
	public AudioClip on_lose_kathy;
	public AudioClip on_lose_ktron;
	public AudioClip on_lose_hippie;
	public AudioClip on_lose_don;
	public AudioClip on_lose_granny;
	public AudioClip on_lose_pumpkin;
	
	public void OnWin (Character dude) {
		Say(dude, on_win_kathy, on_win_ktron, on_win_pumpkin, on_win_hippie, on_win_granny, on_win_don);
	}
	
	public void OnLose (Character dude) {
		Say(dude, on_lose_kathy, on_lose_ktron, on_lose_pumpkin, on_lose_hippie, on_lose_granny, on_lose_don);
	}
	
	// lines in the order of the Character enum, Kathy first; NULL says nothing
	void Say (Character dude, params AudioClip[] lines) {
		if (dude == Character.NULL) return;
		voices.clip = lines[(int)dude - 1];
		voices.Play();
	}
}
