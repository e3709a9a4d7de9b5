/*
 * Singleton that plays sound effects and background audio from clips assigned in the inspector.
 * Callers pass an AudioAction to playSound, which loads the matching clip into one of the
 * AudioSources and plays it only when the saved sound setting is 1. PlayMusic and CloseMusic start
 * and stop the background source, and the two volume coroutines fade it between 1.0 and 0.6. Awake
 * must run before other objects use _instance.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake; if several AudioManagers wake, the last one to wake is kept.
    /// </summary>
    public static AudioManager _instance;

    //声效
    public AudioSource audioSourceNormal;

	public AudioSource audioSourceNormal2;

    //背景乐
    public AudioSource audioSourceBg;

    public AudioClip normalButtonClip;

    public AudioClip levelClearClip;

    public AudioClip orderClip;

    public AudioClip shuffleStartClip;

    public AudioClip smallLevelCompletedClip;

    //提示
    public AudioClip hintWordClip;

    public AudioClip rightOrderClip;

    public AudioClip repeatOrderClip;

    public AudioClip wrongOrderClip;

    public AudioClip panelOutClip;

    public AudioClip panelInClip;

    //依次触发
    public AudioClip[] touchWordBlockClipArr;

	public AudioClip matchClip;
	public AudioClip matchSuccessClip;
	public AudioClip opponentRightOrderClip;
	public AudioClip pvpWinClip;
	public AudioClip pvpLoseClip;

	public AudioClip stampMedalClip;
	public AudioClip progressBarAddClip;
	public AudioClip levelUpClip;


    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so sound stays silent until soundState is
    /// saved as 1. Most actions only set audioSourceNormal's clip and then reach the shared Play
    /// call at the end.
    /// </summary>
    public void playSound(AudioAction action) {
        int soundState = PlayerPrefs.GetInt("soundState"); 

        switch (action) {
            case AudioAction.NormalButton:
                audioSourceNormal.clip = normalButtonClip;
                break;
            case AudioAction.LevelClear:
                audioSourceNormal.clip = levelClearClip;
                break;
            case AudioAction.Order:
                audioSourceNormal.clip = orderClip;
                break;
            case AudioAction.ShuffleStart:
                audioSourceNormal.clip = shuffleStartClip;
                break;
            case AudioAction.SmallLevelCompleted:
                audioSourceNormal.clip = smallLevelCompletedClip;
                break;
            case AudioAction.HintWord:
                audioSourceNormal.clip = hintWordClip;
                break;
            case AudioAction.RightOrder:
                audioSourceNormal.clip = rightOrderClip;
                break;
            case AudioAction.RepeatOrder:
                audioSourceNormal.clip = repeatOrderClip;
                break;
            case AudioAction.WrongOrder:
                audioSourceNormal.clip = wrongOrderClip;
                break;
            // The clip follows GameLayerController's touchBlockCounter, so successive touches step
            // through the array. A counter past the end falls back to the first clip: with 5
            // clips, counter 7 plays clip 0.
            case AudioAction.TouchWordBlock:
                int touchBlockCounterTemp = GameLayerController._instance.touchBlockCounter;
                if (touchBlockCounterTemp < touchWordBlockClipArr.Length) {
                    audioSourceNormal.clip = touchWordBlockClipArr[touchBlockCounterTemp];
                } else {
                    audioSourceNormal.clip = touchWordBlockClipArr[0];
                }               
                break;
            case AudioAction.PanelOut:
                audioSourceNormal.clip = panelOutClip;
                break;
            case AudioAction.PanelIn:
                audioSourceNormal.clip = panelInClip;
                break;

		// Match and ProgressBarAdd replace the clip on the background source and return early.
		// They are still gated by soundState, not musicState.
		case AudioAction.Match:
			audioSourceBg.clip = matchClip;
			if (soundState == 1) {
				audioSourceBg.Play ();
			} 

			return;

		case AudioAction.MatchSuccess:
			// Stops the background source first, which ends a Match clip playing on it.
			CloseMusic ();
			audioSourceNormal.clip = matchSuccessClip;
			break;

		case AudioAction.OpponentRightOrder:
			audioSourceNormal.clip = opponentRightOrderClip;
			break;

		case AudioAction.PVPWin:
			audioSourceNormal.clip = pvpWinClip;
			break;

		case AudioAction.PVPLose:
			audioSourceNormal.clip = pvpLoseClip;
			break;

		case AudioAction.StampMedal:
			audioSourceNormal.clip = stampMedalClip;
			break;

		case AudioAction.ProgressBarAdd:
			audioSourceBg.clip = progressBarAddClip;
			if (soundState == 1) {
				audioSourceBg.Play ();
			} 
			return;

		case AudioAction.LevelUp:
			audioSourceNormal.clip = levelUpClip;
			break;
		}

        if (soundState == 1) {
            audioSourceNormal.Play();
        } 
    }

    /// <summary>
    /// Only musicState decides here; it plays whatever clip audioSourceBg holds at that moment.
    /// </summary>
    public void PlayMusic(AudioAction action) {
        int musicState = PlayerPrefs.GetInt("musicState");

        if (musicState == 1) {
            audioSourceBg.Play();
        } 
    }

    public void CloseMusic() {
        audioSourceBg.Stop();
    }

    /// <summary>
    /// Lowers the background volume by 0.02 per frame while it is above 0.6, then sets it to
    /// exactly 0.6 to absorb float drift; from 1.0 this takes about 20 frames. It must be run with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator ReduceMusicVolume () {
		while (audioSourceBg.volume > 0.6f) {
			audioSourceBg.volume -= 0.02f;
			yield return null;
		}

		audioSourceBg.volume = 0.6f;
	}

	/// <summary>
	/// Mirror of ReduceMusicVolume: raises the volume by 0.02 per frame and clamps it at 1.0.
	/// </summary>
	public IEnumerator RecoveryMusicVolume () {
		while (audioSourceBg.volume < 1.0f) {
			audioSourceBg.volume += 0.02f;
			yield return null;
		}
		audioSourceBg.volume = 1.0f;
	}
}
