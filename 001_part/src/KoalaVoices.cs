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
		switch (dude) {
		case Character.Kathy:		voices.clip = on_win_kathy; break;
		case Character.Koalatron:	voices.clip = on_win_ktron; break;
		case Character.PumpkinHead:	voices.clip = on_win_pumpkin; break;
		case Character.Greg:		voices.clip = on_win_hippie; break;
		case Character.Granny:		voices.clip = on_win_granny; break;
		case Character.Don:			voices.clip = on_win_don; break;
		default: return;
		}
		voices.Play();
	}
	
	public void OnLose (Character dude) {
		switch (dude) {
		case Character.Kathy:		voices.clip = on_lose_kathy; break;
		case Character.Koalatron:	voices.clip = on_lose_ktron; break;
		case Character.PumpkinHead:	voices.clip = on_lose_pumpkin; break;
		case Character.Greg:		voices.clip = on_lose_hippie; break;
		case Character.Granny:		voices.clip = on_lose_granny; break;
		case Character.Don:			voices.clip = on_lose_don; break;
		default: return;
		}
		voices.Play();
	}
}
