/*
 * Keeps the current score and a descending top-ten table, stored through UserDataManager as ten
 * 14-bit values in an 18-byte blob. Start loads and repairs the table, then fills the displays a
 * frame later. During play the generation calls and CountRemove add points, and GameEnd inserts
 * the score and saves only if the table changed. Scores are capped at 9999.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	// スコア記録を表示する桁位置（上から10件）
	public NumberDisplay[] itsRecordDisplay = new NumberDisplay[10];

	// スコアを表示する桁位置（現在のゲームで獲得したスコア）
	public NumberDisplay itsScoreDisplay;

	// ユーザデータ読み書き機
	UserDataManager itsUserDataManager;

	// スコア記録
	private int[] itsRecord = new int[10];

	// 倍率：消去シーンの一連の流れで共通な部分
	private int itsRemoveGeneration;

	// 倍率：消去シーンの一連の流れで変わりやすい部分
	private int itsSimulCount;

	// 獲得スコアを積むバッファ
	private int itsScore;

	// 起動処理
	private void Awake()
	{
		// ユーザデータ読み書き機を取得する
		itsUserDataManager = GetComponent<UserDataManager>();
	}

	// 開始処理
	private IEnumerator Start()
	{
		// スコア記録を取得する
		byte[] theUserData = itsUserDataManager.ReadBytes();
		bool isRecordLoaded = false;
		bool isRecordDirty = false;
		// Ten 14-bit values need 140 bits, which fit in 18 bytes; 14 bits hold up to 16383, above
		// the 9999 cap, and any other length resets the table.
		if (theUserData != null && theUserData.Length == 18)
		{
			// 14ビットの値を10件読み込む
			for (int i = 0; i < 10; i++)
			{
				itsRecord[i] = BitArreyUtil.GetInt (theUserData, i * 14, 14);
			}
			isRecordLoaded = true;
		}
		if (isRecordLoaded)
		{
			// 読み込んだ値を正規化する（順位が不正な記録は捨てる）
			for (int i = 1; i < 10; i++)
			{
				// A positive entry not below its predecessor is dropped, and every later positive
				// entry then sits under a zero and is dropped too: 500, 500, 300 becomes 500, 0,
				// 0.
				if (0 < itsRecord[i] && itsRecord[i - 1] <= itsRecord[i])
				{
					itsRecord[i] = 0;
					isRecordDirty = true;
				}
			}
		}
		else
		{
			// 記録ファイルがおかしい場合は、記録を上書きする
			for (int i = 0; i < 10; i++)
			{
				itsRecord[i] = 0;
			}
			isRecordDirty = true;
		}
		if (isRecordDirty)
		{
			// 記録ファイルを保存する
			SaveRecord();
		}

		// ちょっと待つ
		yield return null;

		// 表示された時にスコア記録を書き込む（ゲームフィールドの後で表示されるように）
		for (int i = 0; i < 10; i++)
		{
			if (0 < itsRecord[i])
			{
				itsRecordDisplay[i].SetValue (itsRecord[i]);
			}
			else
			{
				// スコア記録がないので、アスタリスク表示する
				itsRecordDisplay[i].CancelValue (99);
			}
		}

		// スコアを表示する桁位置をアスタリスク表示する
		itsScoreDisplay.CancelValue (99);
	}

	// ゲーム開始処理
	public void GameStart()
	{
		// 獲得スコアをクリアする
		itsScore = 0;

		// スコアを表示し直す
		itsScoreDisplay.SetValue (itsScore);
	}

	// ゲーム終了処理
	public void GameEnd()
	{
		// 処理変数
		int n = -1;
		bool isDirty = false;

		// 獲得スコアの上限を揃える
		if (9999 < itsScore)
		{
			itsScore = 9999;
		}

		// スコアがあれば記録を確定する
		if (0 < itsScore)
		{
			for (int i = 0; i < 10; i++)
			{
				// n stays -1 until the score is placed; then it carries the displaced record down
				// one slot per step until an empty slot is pushed out, so 900, 500, 0 with a score
				// of 600 becomes 900, 600, 500.
				if (n < 0)
				{
					if (itsRecord[i] < itsScore)
					{
						n = itsRecord[i];
						itsRecord[i] = itsScore;
						itsRecordDisplay[i].SetValue (itsRecord[i]);
						itsRecordDisplay[i].Blink (10);
						isDirty = true;
						if (n == 0)
						{
							break;
						}
						continue;
					}
					// An equal record only blinks; the table is unchanged and nothing is saved.
					if (itsRecord[i] == itsScore)
					{
						itsRecordDisplay[i].Blink (10);
						break;
					}
				}
				else
				{
					(itsRecord[i], n) = (n, itsRecord[i]);
					itsRecordDisplay[i].SetValue (itsRecord[i]);
					if (n == 0)
					{
						break;
					}
				}
			}
		}

		// ユーザ記録が更新されていれば保存する
		if (isDirty)
		{
			SaveRecord();
		}
	}

	// スコア記録を保存する
	private void SaveRecord()
	{
		// 記録バイト配列を作成する（18バイト＝14ビットの値を10件）
		byte[] theUserData = new byte[18];

		// 全ての記録について、記録バイト配列に値を書き込む
		for (int i = 0; i < 10; i++)
		{
			BitArreyUtil.SetInt (theUserData, i * 14, 14, itsRecord[i]);
		}

		// ユーザデータ読み書き機に渡す
		itsUserDataManager.WriteBytes (theUserData);
	}

	// 倍率カウンタを初期化する
	public void ResetGeneration()
	{
		itsRemoveGeneration = 0;
	}

	// 倍率カウンタの値を更新する
	public void NewGeneration()
	{
		// The multiplier rises with each step of a removal chain and is 0 after ResetGeneration,
		// when scoring adds nothing; in generation 2 a run of 5 adds (5-3)²×2 = 8, and three
		// qualifying runs add (3-1)×2×2 = 8 more at EndGeneration.
		itsRemoveGeneration++;
		itsSimulCount = 0;
	}

	// 一連の消去シーンの終了点で諸々やる
	public void EndGeneration()
	{
		// 複数打ち消しがあれば加点する
		if (1 < itsSimulCount)
		{
			// スコアを増加させる
			itsScore += (itsSimulCount - 1) * 2 * itsRemoveGeneration;

			// 獲得スコアの上限を揃える
			if (9999 < itsScore)
			{
				itsScore = 9999;
			}
		}

		// スコアを表示する
		itsScoreDisplay.SetValue (itsScore);
	}

	// 水平数列の長さをカウントする
	public void CountRemove (int theValue)
	{
		// 水平数列の長さが4以上の場合に加算する
		if (3 < theValue)
		{
			// スコアを増加させる
			itsScore += (theValue - 3) * (theValue - 3) * itsRemoveGeneration;

			// 獲得スコアの上限を揃える
			if (9999 < itsScore)
			{
				itsScore = 9999;
			}

			// 複数打ち消しの確認に使用する
			itsSimulCount++;
		}
	}
}
