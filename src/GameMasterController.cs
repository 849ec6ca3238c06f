/*
 * Runs the game's phase machine and routes start, help and quit commands, from buttons or keys, to
 * the game field. After a half-second opening it enables input and goes straight to RUN. A dead
 * end reported through GameDeadEnd moves the phase to STANDBY, where a start cleans the field and
 * begins a new game. Quitting locks every control, waits for GameDeadEnd if a game was running,
 * cleans the field and exits, or only prints in the editor. The phase field decides which commands
 * and keys are accepted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMasterController : MonoBehaviour
{
	// ゲーム進行フェーズ
	enum enumGamePhase
	{
		INIT,		//（未使用）初期化
		OPENING, 	//起動直後
		STANDBY,	//スタート待機
		RUN,		//実行中
		ENDING1, 	//終了開始（経過１）
		ENDING2, 	//終了開始（経過２）
		QUIT		//終了
	}

	public GameFieldController itsGameField;
	public UiButtonSwitcher itsStartButton;
	public UiButtonSwitcher itsHelpButton;
	public UiButtonSwitcher itsQuitButton;
	public GameObject itsHelp;
	public AudioVolumeSettingSd itsAudioVolumeSetting;

	private MouseClickDispatcher itsMouseDispatcher;
	private enumGamePhase itsGamePhase;

	// 処理開始（起動直後）
	private void Start()
	{
		// 起動画面に表示するゲーム名を作成する
		GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetBanner();

		// マウスイベント受付機を取得する
		itsMouseDispatcher = GetComponent<MouseClickDispatcher>();

    	// ゲーム進行状態を管理する
    	itsGamePhase = enumGamePhase.OPENING;

		// ゲーム開始シーケンスを開始する
		StartCoroutine ("OpeningSequence");
	}

	// 定期処理
	private void Update()
	{
		// キーボード入力を受付る
		if (itsGamePhase == enumGamePhase.RUN)
		{
			// 終了指示
			if (Input.GetButtonDown ("Cancel"))
			{
				// While the input button named void is held, the key press is ignored.
				if (! Input.GetButton ("void"))
				{
					CommandQuit();
				}
			}
		}
		else if (itsGamePhase == enumGamePhase.STANDBY)
		{
			if (Input.GetButtonDown ("Submit"))
			{
				if (! Input.GetButton ("void"))
				{
					CommandStart();
				}
			}
			else if (Input.GetButtonDown ("Cancel"))
			{
				if (! Input.GetButton ("void"))
				{
					CommandQuit();
				}
			}
		}
	}

	// 起動時のシーケンス
	private IEnumerator OpeningSequence()
	{
		// ちょっと待ってから起動する
		yield return new WaitForSeconds (0.5f);

		// 操作を受付開始する
		itsAudioVolumeSetting.SetOperationAvail (true);
		itsMouseDispatcher.SetActive (true);
		itsQuitButton.SetInteractable (true);
		itsHelpButton.SetInteractable (true);

		// ゲーム進行状態を更新する
		itsGamePhase = enumGamePhase.RUN;

		// ブロック押し出しゲームを開始する
		itsGameField.StartGame();
	}

	// スタート指示
	public void CommandStart()
	{
		// Start is accepted only in STANDBY, and the phase becomes RUN at once, so a second press
		// cannot launch the delayed sequence twice.
		if (itsGamePhase == enumGamePhase.STANDBY)
		{
			// スタートボタン操作を受付ない状態にする
			itsStartButton.SetInteractable (false);

			// ゲーム進行状態を更新する
	    	itsGamePhase = enumGamePhase.RUN;

			// ゲーム開始シーケンスを開始する
			StartCoroutine ("GameStartSequence");
		}
	}

	// ゲーム開始時のシーケンス
	private IEnumerator GameStartSequence()
	{
		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// ゲームフィールドを掃除する
		itsGameField.CleanField();

		// ちょっと待つ
		yield return new WaitForSeconds (0.2f);

		// ブロック押し出しゲームを開始する
		itsGameField.StartGame();
	}

	// 遊び方指示
	public void CommandHelp()
	{
		// ゲームを一時停止する
		itsGameField.PauseGame (true);

		// 遊び方ウィンドウを開く
		itsHelp.SetActive (true);

		// 遊び方シーケンスを開始する
		StartCoroutine ("HelpSequence");
	}

	// 遊び方のシーケンス
	private IEnumerator HelpSequence()
	{
		// ちょっと待つ
		yield return new WaitForSeconds (1.0f);

		// 遊び方終了を待機する
		while (itsHelp.activeSelf)
		{
			// Polls every 0.1 s until the help window is inactive, then resumes the paused game.
			yield return new WaitForSeconds (0.1f);
		}

		// ゲーム再開
		itsGameField.PauseGame (false);
	}

	// 終了指示
	public void CommandQuit()
	{
		// 操作を受付ない状態にする
		itsAudioVolumeSetting.SetOperationAvail (false);
		itsStartButton.SetInteractable (false);
		itsHelpButton.SetInteractable (false);
		itsQuitButton.SetInteractable (false);
		itsMouseDispatcher.SetActive (false);

    	// ゲーム進行状態を更新する
    	if (itsGamePhase == enumGamePhase.RUN)
    	{
	    	// From RUN the game is aborted and EndingSequence waits until GameDeadEnd moves the
	    	// phase to ENDING2; from any other phase there is nothing to wait for.
	    	itsGamePhase = enumGamePhase.ENDING1;

	    	// ブロック押し出しゲームを中断させる
	    	itsGameField.AbortGame();
	    }
	    else
	    {
	    	itsGamePhase = enumGamePhase.ENDING2;
	    }

		// ゲーム終了シーケンスを開始する
		StartCoroutine ("EndingSequence");
	}

	// ゲーム終了時のシーケンス
	private IEnumerator EndingSequence()
	{
		// ブロック押し出しゲームの終了を待機する
		yield return new WaitWhile (() => (itsGamePhase == enumGamePhase.ENDING1));

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// ゲームフィールドを掃除する
		itsGameField.CleanField();

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// ゲーム進行状態を更新する
    	itsGamePhase = enumGamePhase.QUIT;

		// 終了する
		if (Application.isEditor)
		{
			print ("QUIT");
		}
		else
		{
			Application.Quit();
		}
	}

	// 行き止まりになった時に通知される
	public void GameDeadEnd()
	{
		// A dead end during ENDING1 only releases EndingSequence, with no sound and no start
		// button.
		if (itsGamePhase == enumGamePhase.ENDING1)
		{
			// ゲーム進行状態を更新する
			itsGamePhase = enumGamePhase.ENDING2;
			return;
		}

		// 行き止まりの通知音を出す
		AudioClipPlayer.PlayDeadEnd ();

		// スタートボタン操作を受付る
		itsStartButton.SetInteractable (true);

		// ゲーム進行状態を更新する
	   	itsGamePhase = enumGamePhase.STANDBY;
	}
}
