/*
 * Runs a 6×10 block field drawn by child sprite renderers, plus one waiting block. A click pushes
 * the waiting block into the bottom of the clicked column. RemoveSequence then repeats three
 * steps: frame horizontal runs of three or more for 0.2 s, drop the blocks above them, and report
 * the runs to the ScoreManager. When no run is left, it deals a new waiting block. Clicks count
 * only while a game runs, is unpaused and has no removal going on. A push into a full column, or
 * AbortGame, ends the game through GameDeadEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFieldController : MonoBehaviour
{
	// フィールドの大きさ（6列×10行）
	private const int COLUMNS = 6;
	private const int ROWS = 10;

	public GameMasterController itsGameMaster;
	public ScoreManager itsScoreManager;
	public GameObject itsDeadEnd;

	// ブロックの色（-1は空、8以上は枠付）
	private int[,] itsBlocks = new int[COLUMNS, ROWS];

	// ブロックを表示するスプライトレンダラ
	private SpriteRenderer[,] itsBlockRenderers = new SpriteRenderer[COLUMNS, ROWS];

	// 次のブロックの色（-1は空）
	private int itsNextBlock = -1;

	// 次のブロックを表示するスプライトレンダラ
	private SpriteRenderer itsNextRenderer;

	// ゲーム中フラグ
	private bool isRunning;

	// 一時停止フラグ
	private bool isPaused;

	// 消去中フラグ
	private bool isRemoving;

	// 開始処理
	private void Start()
	{
		// フィールドの背景と枠と上端の壁を作成する
		CreateSprite ("Back", GameSpriteProvider.GetBack(), 0.0f, 0.0f, 6.0f, 10.0f);
		CreateSprite ("Frame", GameSpriteProvider.GetFrame(), 0.0f, 0.0f, 6.25f, 10.25f);
		CreateSprite ("Line", GameSpriteProvider.GetLine(), 0.0f, 5.0f, 6.0f, 0.1f);

		// 次のブロックの台と表示を作成する
		CreateSprite ("Plane", GameSpriteProvider.GetPlane(), 0.0f, -5.5f, 6.0f, 1.0f);
		itsNextRenderer = CreateSprite ("Next", null, 0.0f, -5.5f, 1.0f, 1.0f);

		// 全てのマスを作成する
		for (int x = 0; x < COLUMNS; x++)
		{
			for (int y = 0; y < ROWS; y++)
			{
				// Named Cell plus the column and row digits, e.g. Cell05 for column 0, row 5.
				itsBlockRenderers[x, y] = CreateSprite ("Cell" + x + y, null, x - 2.5f, y - 4.5f, 1.0f, 1.0f);
			}
		}

		// フィールドを空にする
		CleanField();
	}

	// スプライトを表示する子オブジェクトを作成する
	private SpriteRenderer CreateSprite (string theName, Sprite theSprite, float theX, float theY, float theWidth, float theHeight)
	{
		GameObject aGameObject = new GameObject (theName);
		aGameObject.transform.SetParent (transform);
		aGameObject.transform.localPosition = new Vector3 (theX, theY, 0.0f);
		SpriteRenderer aSpriteRenderer = aGameObject.AddComponent<SpriteRenderer>();
		aSpriteRenderer.sprite = theSprite;
		aSpriteRenderer.size = new Vector2 (theWidth, theHeight);
		return aSpriteRenderer;
	}

	// ゲームを開始する
	public void StartGame()
	{
		// 獲得スコアをクリアする
		itsScoreManager.GameStart();

		// 次のブロックを用意する
		itsNextBlock = Random.Range (0, 5);
		ShowField();

		// クリックを受付る
		isRunning = true;
	}

	// フィールドを掃除する
	public void CleanField()
	{
		// 全てのブロックと次のブロックを消す
		for (int x = 0; x < COLUMNS; x++)
		{
			for (int y = 0; y < ROWS; y++)
			{
				itsBlocks[x, y] = -1;
			}
		}
		itsNextBlock = -1;
		ShowField();

		// 行き止まりの表示を消す
		itsDeadEnd.SetActive (false);
	}

	// ゲームを一時停止する（遊び方を表示している間）
	public void PauseGame (bool theValue)
	{
		isPaused = theValue;
	}

	// ゲームを中断する
	public void AbortGame()
	{
		// 消去中でも止める
		StopAllCoroutines();
		isRemoving = false;

		// 行き止まりと同じく終了する
		GameDeadEnd();
	}

	// クリックされた位置の列に次のブロックを押し込む
	public void ClickField (Vector3 thePoint)
	{
		// ゲーム中で、一時停止中でも消去中でもないこと
		if (! isRunning || isPaused || isRemoving)
		{
			return;
		}

		// フィールドか次のブロックの上で、列の幅に入っていること
		float aX = thePoint.x - transform.position.x + COLUMNS / 2;
		float aY = thePoint.y - transform.position.y;
		// aY from -6 to 5 covers the rows (-5 to 5) and the next-block plate below them (-6 to
		// -5).
		if (aX < 0.0f || COLUMNS <= aX || aY < -6.0f || 5.0f < aY)
		{
			return;
		}
		int aColumn = Mathf.FloorToInt (aX);

		// 満杯の列に押し込むと行き止まりになる
		if (0 <= itsBlocks[aColumn, ROWS - 1])
		{
			GameDeadEnd();
			return;
		}

		// 列のブロックを1段上げて、次のブロックを最下段に入れる
		for (int y = ROWS - 1; 0 < y; y--)
		{
			itsBlocks[aColumn, y] = itsBlocks[aColumn, y - 1];
		}
		itsBlocks[aColumn, 0] = itsNextBlock;
		itsNextBlock = -1;
		ShowField();

		// 消去シーケンスを開始する
		StartCoroutine ("RemoveSequence");
	}

	// 消去のシーケンス
	private IEnumerator RemoveSequence()
	{
		// 消去中はクリックを受付ない
		isRemoving = true;

		// 倍率カウンタを初期化する
		itsScoreManager.ResetGeneration();

		// 同じ色が横に3個以上並んでいる限り繰り返す
		while (MarkRuns())
		{
			// 枠付で見せてから消す
			ShowField();
			yield return new WaitForSeconds (0.2f);

			// 上のブロックを落とす
			DropBlocks();
			ShowField();

			// 一連の消去を締める
			itsScoreManager.EndGeneration();
		}

		// 次のブロックを用意する
		itsNextBlock = Random.Range (0, 5);
		ShowField();

		// クリックを受付る
		isRemoving = false;
	}

	// 同じ色が横に3個以上並んだブロックを枠付にする
	private bool MarkRuns()
	{
		// 全ての行について並びの長さを数える
		List<int> aLengths = new List<int>();
		for (int y = 0; y < ROWS; y++)
		{
			int aLength;
			// Counts each run once: x jumps by the run length, and an empty cell makes a run of 1.
			// Example: the row 2 2 2 -1 3 3 marks the first three as 10 and skips the pair.
			for (int x = 0; x < COLUMNS; x += aLength)
			{
				aLength = 1;
				while (0 <= itsBlocks[x, y] && x + aLength < COLUMNS && itsBlocks[x + aLength, y] == itsBlocks[x, y])
				{
					aLength++;
				}
				if (3 <= aLength)
				{
					aLengths.Add (aLength);
					for (int i = 0; i < aLength; i++)
					{
						itsBlocks[x + i, y] += 8;
					}
				}
			}
		}
		if (aLengths.Count == 0)
		{
			return false;
		}

		// 消去の世代を更新して、並びの長さをスコア管理機に渡す
		itsScoreManager.NewGeneration();
		foreach (int aLength in aLengths)
		{
			itsScoreManager.CountRemove (aLength);
		}
		return true;
	}

	// 枠付のブロックを消して、上のブロックを隙間に落とす
	private void DropBlocks()
	{
		for (int x = 0; x < COLUMNS; x++)
		{
			// 残るブロックを下から詰める
			int aBottom = 0;
			// Keeps unmarked blocks in their order, packed from row 0; marked (8 and up) and empty
			// cells are dropped.
			for (int y = 0; y < ROWS; y++)
			{
				if (0 <= itsBlocks[x, y] && itsBlocks[x, y] < 8)
				{
					itsBlocks[x, aBottom] = itsBlocks[x, y];
					aBottom++;
				}
			}

			// 残りを空にする
			for (int y = aBottom; y < ROWS; y++)
			{
				itsBlocks[x, y] = -1;
			}
		}
	}

	// ブロックの色をスプライトに反映する
	private void ShowField()
	{
		Sprite[] aBlockTable = GameSpriteProvider.GetBlockTable();
		for (int x = 0; x < COLUMNS; x++)
		{
			for (int y = 0; y < ROWS; y++)
			{
				itsBlockRenderers[x, y].sprite = (itsBlocks[x, y] < 0) ? null : aBlockTable[itsBlocks[x, y]];
			}
		}
		itsNextRenderer.sprite = (itsNextBlock < 0) ? null : aBlockTable[itsNextBlock];
	}

	// 行き止まりになる
	private void GameDeadEnd()
	{
		// クリックを受付ない
		isRunning = false;

		// スコアを記録する
		itsScoreManager.GameEnd();

		// 行き止まりを表示する
		itsDeadEnd.SetActive (true);

		// ゲーム進行の管理機に通知する
		itsGameMaster.GameDeadEnd();
	}
}
