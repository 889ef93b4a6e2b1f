using UnityEngine;

public class SoundScript {
	
	//voices is the channel the voice lines are played through
	public static AudioSource voices;
	
	public static Character CurrentCharacter;
	
	public static void Play () {
	}
}
