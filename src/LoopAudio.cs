/*
 * Plays its AudioSource on a loop with linear fades. PlayAudio restarts from volume 0 and fades up
 * to 1, while StopAudio fades from the current volume to 0 and then stops; each call cancels a
 * fade still running.
 */
using System.Collections;
using UnityEngine;

public class LoopAudio : MonoBehaviour
{
	// 再生機
	private AudioSource itsAudioSource;

	// 起動処理
	private void Awake()
	{
		// 再生機を取得して、繰り返し再生にする
		itsAudioSource = GetComponent<AudioSource>();
		itsAudioSource.loop = true;
	}

	// フェードインして再生する
	public void PlayAudio (float theFadeTime)
	{
		// 音量0から再生を開始する
		StopAllCoroutines();
		itsAudioSource.volume = 0.0f;
		itsAudioSource.Play();

		// 音量を上げる
		StartCoroutine (FadeSequence (1.0f, theFadeTime));
	}

	// フェードアウトして停止する
	public void StopAudio (float theFadeTime)
	{
		StopAllCoroutines();
		StartCoroutine (FadeSequence (0.0f, theFadeTime));
	}

	// 音量を目標まで少しずつ変えるシーケンス
	private IEnumerator FadeSequence (float theTarget, float theFadeTime)
	{
		// 経過時間に比例して音量を変える
		float aStartVolume = itsAudioSource.volume;
		float aStartTime = Time.time;
		while (Time.time - aStartTime < theFadeTime)
		{
			// Example: a fade from 0.4 to 0 over 2 s gives 0.4 + (−0.4 × 0.5 / 2) = 0.3 after 0.5
			// s.
			itsAudioSource.volume = aStartVolume + (theTarget - aStartVolume) * (Time.time - aStartTime) / theFadeTime;
			yield return null;
		}
		// Ends exactly on the target; a fade time of 0 or less skips the loop.
		itsAudioSource.volume = theTarget;

		// 音量が0になったら停止する
		if (theTarget == 0.0f)
		{
			itsAudioSource.Stop();
		}
	}
}
