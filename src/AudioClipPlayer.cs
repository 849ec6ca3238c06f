/*
 * Plays the dead-end sound through a static method that uses the instance and AudioSource stored
 * by the last Awake.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour
{
	// 行き止まりの通知音
	public AudioClip itsDeadEndClip;

	// 再生機
	private AudioSource itsAudioSource;

	// シングルトンインスタンス
	private static AudioClipPlayer itsInstance;

	// 処理開始（生成直後）
	private void Awake()
	{
		itsInstance = this;
		itsAudioSource = GetComponent<AudioSource>();
	}

	// 行き止まりの通知音を出す
	public static void PlayDeadEnd()
	{
		itsInstance.itsAudioSource.PlayOneShot (itsInstance.itsDeadEndClip);
	}
}
