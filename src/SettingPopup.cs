/*
 * Toggles sound effects and music on and off. Each toggle reads the saved mute flag, flips both
 * the live SoundManager setting and the saved flag, then redraws both button icons from the saved
 * flags.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class SettingPopup : MonoBehaviour
{
	public Sprite soundOn;

	public Sprite soundOff;

	public Sprite musicOn;

	public Sprite musicOff;

	public Image soundBtn;

	public Image musicBtn;

	private void Start()
	{
		CheckImageBtn();
	}

	public void ChangeSoundOption()
	{
		if (SaveData.isSoundMute())
		{
			SoundManager.MuteSFX(mute: false);
			SaveData.MuteSound(mute: false);
		}
		else
		{
			SoundManager.MuteSFX();
			SaveData.MuteSound();
		}
		CheckImageBtn();
	}

	public void ChangeMusicOption()
	{
		if (SaveData.isMusicMute())
		{
			SoundManager.MuteMusic(mute: false);
			SaveData.MuteMusic(mute: false);
		}
		else
		{
			SoundManager.MuteMusic();
			SaveData.MuteMusic();
		}
		CheckImageBtn();
	}

	/// <summary>
	/// The icons follow SaveData, so they match whatever the toggles just wrote.
	/// </summary>
	public void CheckImageBtn()
	{
		if (SaveData.isSoundMute())
		{
			soundBtn.sprite = soundOff;
		}
		else
		{
			soundBtn.sprite = soundOn;
		}
		if (SaveData.isMusicMute())
		{
			musicBtn.sprite = musicOff;
		}
		else
		{
			musicBtn.sprite = musicOn;
		}
	}
}
