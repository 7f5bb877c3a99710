/*
 * Plays game sounds through one AudioSource on an instance of auidoPrefab created in Start. It
 * registers for six game statuses: Ready, Run and Relive switch the looping background clip, while
 * Dead, Success and Exit play a single clip. Coin and Obstacle also call PlayOnce directly for
 * their effects.
 */
using UnityEngine;


public class SoundManager : IManager
{
	public static SoundManager instance;

	public GameObject auidoPrefab;

	private AudioSource audioSource;

	void Start()
	{
		instance = this;

		GameMain.RegisterStatusHandler(GameStatuses.Run, OnGameRun);
		GameMain.RegisterStatusHandler(GameStatuses.Ready, OnGameReady);
		GameMain.RegisterStatusHandler(GameStatuses.Relive, OnGameRelive);
		GameMain.RegisterStatusHandler(GameStatuses.Dead, OnGameDead);
		GameMain.RegisterStatusHandler(GameStatuses.Exit, OnGameExit);
		GameMain.RegisterStatusHandler(GameStatuses.Success, OnGameSuccess);

		GameObject audioObject = Instantiate(auidoPrefab) as GameObject;
		audioObject.name = auidoPrefab.name;

		audioSource = audioObject.GetComponent<AudioSource>();

		IsLoadComplete = true;
	}

	void OnGameReady()
	{
		PlayLoop(SoundTypes.BackgroundReady);
	}

	void OnGameRelive()
	{
		PlayLoop(SoundTypes.BackgroundRun);
	}

	void OnGameDead()
	{
		PlayOnce(SoundTypes.BackgroundDead);
	}

	void OnGameSuccess()
	{
		PlayOnce(SoundTypes.BackgroundWin);
	}

	void OnGameRun()
	{
		PlayLoop(SoundTypes.BackgroundRun);
	}

	void OnGameExit()
	{
		PlayOnce(SoundTypes.BackgroundExit);
	}

	// 播放指定类型声音一次
	public void PlayOnce(SoundTypes type)
	{
		// 查找声音资源
		SoundDataEntry entry = DataManager.instance.soundData.GetData(type);
		if (entry == null)
		{
			return;
		}

		// PlayOneShot layers the clip over whatever is playing, so the looping background keeps
		// going.
		audioSource.PlayOneShot(entry.audioClip);
	}

	// 循环播放指定类型声音
	void PlayLoop(SoundTypes type)
	{
		// 查找声音资源
		SoundDataEntry entry = DataManager.instance.soundData.GetData(type);
		if (entry == null)
		{
			return;
		}

		// The loop is stopped before the clip is swapped, so the new clip starts from its
		// beginning.
		audioSource.Stop();
		audioSource.clip = entry.audioClip;
		audioSource.loop = true;
		audioSource.Play();
	}
}
