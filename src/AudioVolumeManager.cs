using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Keeps a volume position of 0 to 1000 and maps it to AudioListener.volume on an exponential
/// curve, so low positions change loudness finely. Position 500 gives (101^0.5 - 1) / 100, about
/// 0.09.
/// </summary>
public class AudioVolumeManager : MonoBehaviour
{
	// PlayerPrefsの保存キー
	public string itsPrefsKey;

	// 音量位置の初期値（0～1000）
	public int itsDefaultPosition;

	// 現在の音量位置（0～1000）
	private int itsCurrentPosition;

	// 起動処理
	private void Awake()
	{
		// 音量位置を決定する
		if (0 < itsPrefsKey.Length)
		{
			// PlayerPrefsから読み込んだ値を範囲内に収める
			itsCurrentPosition = Mathf.Clamp (PlayerPrefs.GetInt (itsPrefsKey, itsDefaultPosition), 0, 1000);
		}
		else
		{
			// 初期値を範囲内に収める
			itsCurrentPosition = Mathf.Clamp (itsDefaultPosition, 0, 1000);
		}

		// 音量に反映する
		SetAudioVolume (itsCurrentPosition);
	}

	// 音量位置を設定する
	public void SetVolumePosition (int thePosition)
	{
		// The value is ranging 0 to 1000
		itsCurrentPosition = Mathf.Clamp (thePosition, 0, 1000);

		// Set the Volume
		SetAudioVolume (itsCurrentPosition);
	}

	// 線形の音量を音量位置に変換する
	public int LinearToPosition (float theLinearPosition)
	{
		// This is the inverse of the volume curve. Linear 0.5 gives log base 101 of 51, about
		// 0.852, so position 852. Linear 0 gives 0 and linear 1 gives 1000.
		return Mathf.RoundToInt (Mathf.Log (theLinearPosition * 100.0f + 1.0f, 101.0f) * 1000);
	}

	// 音量位置を返す
	public int RefVolumePosition()
	{
		return itsCurrentPosition;
	}

	// 音量位置をPlayerPrefsに保存する
	public void SavePrefs()
	{
		// 保存キーがある場合だけ保存する
		if (0 < itsPrefsKey.Length)
		{
			PlayerPrefs.SetInt (itsPrefsKey, itsCurrentPosition);
		}
	}

	// オーディオに音量を設定する
	private void SetAudioVolume (int thePosition)
	{
		// 0 to 1000(int) を 0.0f to 1.0f(float) に変換する
		AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101.0f, thePosition * 0.001f) - 1.0f) / 100.0f);
	}
}
