/*
 * Plays game sounds and music through static methods that rely on static state filled in by Awake.
 * That state is two AudioSource components on this object, effects on the first and music on the
 * second, and clips loaded from Resources under Sounds. Effects play as one-shots at fixed
 * volumes, while a music change fades the current track out before the new one starts. Every
 * static method reads those fields, so calling one before Awake finds them unassigned.
 */
using Standard_Assets.Assets.Package;
using UniRx;
using UnityEngine;
using Garvotor.Utilities;

public class SoundManager : MonoBehaviour
{
	private static AudioSource soundAudioSource;
	private static AudioSource musicAudioSource;

	private static AudioClip click;
	private static AudioClip collideFalling;
	private static AudioClip crushBarAttack;
	private static AudioClip playerCycle;
	private static AudioClip playerMoves;
	private static AudioClip changeMolumSelection;
	private static AudioClip buyMolum;
	private static AudioClip gemBreaks;
	private static AudioClip play;
	private static AudioClip matchOpponent;
	private static AudioClip loseMatch;
	private static AudioClip winMatch;
	private static AudioClip drinkBottle;
	private static AudioClip fillBottle;
	
	private static AudioClip gameplay_music;
	private static AudioClip selector_music;

	private void Awake()
	{
		InitializeAudioSource();
		LoadAudioClips();
	}

	public static void PlaySelectorMusic()
	{
		// The music change waits for StopMusic to finish, so the new track starts at 0.2 volume
		// only after the old one has faded and stopped.
		StopMusic()
			.Do(_ => { PlayMusic(selector_music, 0.2f); })
			.Subscribe();
	}

	public static void PlayGameplayMusic()
	{
		StopMusic()
			.Do(_ => { PlayMusic(gameplay_music, 0.2f); })
			.Subscribe();
	}

	public static void PlayBuyMonser()
	{
		PlaySound(buyMolum, 0.5f);
	}

	public static void PlayCrushBarAttack()
	{
		PlaySound(crushBarAttack, 0.5f);
	}

	public static void PlayCrushBarHeal()
	{
		PlaySound(crushBarAttack, 0.5f);
	}

	public static void PlayCollideFalling()
	{
		PlaySound(collideFalling, 1f);
	}

	public static void PlayMove()
	{
		PlaySound(playerMoves, 0.5f);
	}

	public static void PlaySwap()
	{
		PlaySound(playerCycle, 0.5f);
	}

	public static void PlayDrinkBottle()
	{
		PlaySound(drinkBottle, 0.5f);
	}

	public static void PlayFillBottle()
	{
		PlaySound(fillBottle, 0.3f);
	}
	
	public static void PlayClick()
	{
		PlaySound(click, 0.5f);
	}

	public static void PlayGemBreak()
	{
		PlaySound(gemBreaks, 0.5f);
	}

	public static void PlayGo()
	{
		PlaySound(play, 0.2f);
	}

	public static void PlayMatch()
	{
		PlaySound(matchOpponent, 0.2f);
	}

	public static void PlaySelectorArrow()
	{
		PlaySound(changeMolumSelection, 0.5f);
	}

	public static void PlayWin()
	{
		PlaySound(winMatch, 0.5f);
	}

	public static void PlayGameEnded()
	{
		PlaySound(loseMatch, 0.5f);
	}

	private void InitializeAudioSource()
	{
		// The object needs at least two AudioSource components, and their order decides which one
		// carries effects and which carries music.
		soundAudioSource = GetComponents<AudioSource>()[0];
		musicAudioSource = GetComponents<AudioSource>()[1];
	}

	private static void LoadAudioClips()
	{
		click = LoadAudioClip("click");
		collideFalling = LoadAudioClip("collide_falling");
		crushBarAttack = LoadAudioClip("crush_bar_attack");
		// Some files are shared: swish serves both the swap and the selector arrow, and
		// celebration serves both buying and winning.
		playerCycle = LoadAudioClip("swish");
		playerMoves = LoadAudioClip("tap");
		changeMolumSelection = LoadAudioClip("swish");
		buyMolum = LoadAudioClip("celebration");
		gemBreaks = LoadAudioClip("gems_break");
		play = LoadAudioClip("go_sound");
		matchOpponent = LoadAudioClip("match_opponent");
		loseMatch = LoadAudioClip("game_over");
		winMatch = LoadAudioClip("celebration");
		gameplay_music = LoadAudioClip("gameplay_music");
		selector_music = LoadAudioClip("selector_music");
		fillBottle = LoadAudioClip("fill_bottle");
		drinkBottle = LoadAudioClip("drink_bottle");
	}

	private static AudioClip LoadAudioClip(string soundName)
	{
		return Resources.Load<AudioClip>("Sounds/" + soundName);
	}

	private static void PlayMusic(AudioClip audioSourceClip, float volume = .5f)
	{
		musicAudioSource.clip = audioSourceClip;
		musicAudioSource.volume = volume;
		musicAudioSource.Play();
	}

	public static IObservable<Unit> StopMusic()
	{
		var initialVolume = musicAudioSource.volume;
		// Tweens the music volume from its current level to zero with a duration argument of 1,
		// then stops the source on the last value. It returns a Unit signal that callers chain the
		// next track onto.
		return RxTween.Make(initialVolume, 0, 1, Easings.Linear)
			.Do(value => musicAudioSource.volume = value)
			.Last()
			.Do(_ => musicAudioSource.Stop())
			.AsUnitObservable();
	}

	private static void PlaySound(AudioClip clip, float volume = .5f)
	{
		soundAudioSource.PlayOneShot(clip, volume);
	}
}
