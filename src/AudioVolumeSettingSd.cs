/*
 * Drives the volume slider. Each slider change sets a target position, and a coroutine moves the
 * applied volume toward that target while a preview sound loops; when it is done, it saves the
 * setting. It expects an AudioVolumeManager and a LoopAudio on the same object, which Awake finds.
 * Start reads the starting position from the manager, after the manager's own Awake has clamped
 * and applied it. Slider values use the manager's 0–1000 scale, and the text shows a tenth of that
 * as a percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioVolumeSettingSd : MonoBehaviour
{
	// 音量スライダ
	public Slider itsAudioVolumeSlider;

	// 音量表示用のText
	public Text itsAudioVolumeDisplay;

	// 開始時に操作可能にするか
	public bool isSelfAvail;

	// 音量管理機
	private AudioVolumeManager itsAudioVolumeManager;

	// 試聴音の再生機
	private LoopAudio itsLoopAudio;

	// 音量の目標位置
	private float itsTargetPosition;

	// 音量の現在位置
	private float itsCurrentPosition;

	// 操作可能フラグ
	private bool isOperationAvail;

	// 試聴中フラグ
	private bool isAudioTestOn;

	// 起動処理
	private void Awake()
	{
		// 音量管理機を取得する
		AudioVolumeManager aAudioVolumeManager = GetComponent<AudioVolumeManager>();
		if (aAudioVolumeManager)
		{
			itsAudioVolumeManager = aAudioVolumeManager;
		}

		// 試聴音の再生機を取得する
		LoopAudio aLoopAudio = GetComponent<LoopAudio>();
		if (aLoopAudio)
		{
			itsLoopAudio = aLoopAudio;
		}
	}

	// 開始処理
	private void Start()
	{
		// 現在の音量をスライダと表示に反映する
		itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
		// Both positions start equal, so the coroutine has nothing to move until the slider
		// changes.
		itsCurrentPosition = itsTargetPosition;
		// Set without notify, so the initial value does not call ChangeAudioVolume and start a
		// preview.
		itsAudioVolumeSlider.SetValueWithoutNotify (itsCurrentPosition);
		if (itsAudioVolumeDisplay)
		{
			itsAudioVolumeDisplay.text = (itsCurrentPosition / 10.0f).ToString ("N0");
		}

		// 操作可否を設定する
		SetOperationAvail (isSelfAvail);
	}

	// 操作可否を設定する
	public void SetOperationAvail (bool theValue)
	{
		// フラグを更新する
		isOperationAvail = theValue;

		// スライダの操作可否を切り替える
		itsAudioVolumeSlider.interactable = theValue;
	}

	// スライダの値（0～1000）の変更を受け取る
	public void ChangeAudioVolume (float theValue)
	{
		if (isOperationAvail)
		{
			// Only the first change starts the preview and the coroutine; later changes during
			// that preview just move the target.
			if (!isAudioTestOn)
			{
				itsLoopAudio.PlayAudio (0.25f);
				isAudioTestOn = true;
				StartCoroutine ("AudioTestSequence");
			}

			// 目標位置を記憶する
			itsTargetPosition = theValue;

			// 音量を百分率で表示する
			if (itsAudioVolumeDisplay)
			{
				itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue/10.0f).ToString();
			}
		}
	}

	// 試聴のシーケンス
	private IEnumerator AudioTestSequence()
	{
		// 操作中または目標位置に達するまで繰り返す
		while (Input.GetMouseButton(0) || itsTargetPosition != itsCurrentPosition)
		{
			if (itsTargetPosition != itsCurrentPosition)
			{
				// 現在位置を目標位置に向けて少しずつ動かす
				if (itsTargetPosition < itsCurrentPosition)
				{
					// At 4000 per second a full 0–1000 sweep takes a quarter second, and the
					// overshoot check snaps the position onto the target.
					itsCurrentPosition -= 4000.0f * Time.deltaTime;
					if (itsCurrentPosition < itsTargetPosition)
					{
						itsCurrentPosition = itsTargetPosition;
					}
				}
				else
				{
					itsCurrentPosition += 4000.0f * Time.deltaTime;
					if (itsTargetPosition < itsCurrentPosition)
					{
						itsCurrentPosition = itsTargetPosition;
					}
				}

				// 音量に反映する
				itsAudioVolumeManager.SetVolumePosition (Mathf.RoundToInt (itsCurrentPosition));
			}

			// 次のフレームまで待つ
			yield return null;
		}

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// 音量を保存する
		itsAudioVolumeManager.SavePrefs();

		// 試聴中フラグを解除する
		isAudioTestOn = false;

		// 試聴音を停止する
		itsLoopAudio.StopAudio (0.5f);
	}
}
