/*
 * Cuts every sprite the game uses out of one base texture in Awake and hands them out through
 * static getters that read the instance stored there. The getters therefore work only after Awake
 * has run; the setup components call them from Start or OnEnable. Rectangles are in texture pixels
 * from the bottom-left corner. Each border vector gives the left, bottom, right and top insets
 * that Unity keeps unscaled when the sprite is drawn sliced.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour
{
	// テクスチャ
	public Texture2D itsBaseTexture;

	// スプライト
	private Sprite[] itsBlocks = new Sprite[16];
	private Sprite itsFrame;
	private Sprite itsPlane;
	private Sprite itsRim;
	private Sprite itsLine;
	private Sprite itsBack;
	private Sprite itsColor;
	private Sprite itsNumber;
	private Sprite itsPageMark;
	private Sprite itsTgBack;
	private Sprite itsTgCheck;
	private Sprite itsKnob;
	private Sprite itsDeadEnd;
	private Sprite itsBanner;

	// シングルトンインスタンス
	private static GameSpriteProvider itsInstance;

	// 処理開始（生成直後）
	private void Awake()
	{
		// フィールド
		itsInstance = this;

    	// 矩形ブロック
    	Vector4 aBorder = new Vector4 (9.0f, 9.0f, 9.0f, 9.0f);
		Rect aRect;
		// Blocks lie in two rows of eight, 24 pixels apart from x = 2. Plain ones at y = 234 fill
		// indices 0–7 and framed ones at y = 210 fill 8–15, so block 3 comes from x = 74 and its
		// framed form is index 11.
		for (int i = 0; i < 8; i++)
		{
			// ブロック
			aRect = new Rect (i * 24 + 2, 234.0f, 20.0f, 20.0f);
			Vector2 aPivot = new Vector2 (0.5f, 0.5f);
			// At 80 pixels per unit a 20-pixel cell is 0.25 units across; the 9-pixel borders keep
			// its edges unstretched when drawn sliced.
			itsBlocks[i] = Sprite.Create (itsBaseTexture, aRect, aPivot, 80.0f, 0, SpriteMeshType.FullRect, aBorder);

			// 枠付ブロック
			aRect = new Rect (i * 24 + 2, 210.0f, 20.0f, 20.0f);
			itsBlocks[i + 8] = Sprite.Create (itsBaseTexture, aRect, aPivot, 80.0f, 0, SpriteMeshType.FullRect, aBorder);
		}

		// フレーム
    	aBorder = new Vector4 (7.0f, 7.0f, 7.0f, 7.0f);
		aRect = new Rect (194.0f, 234.0f, 20.0f, 20.0f);
		Vector2 thePivot = new Vector2 (0.5f, 0.5f);
		itsFrame = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect, aBorder);

		// 平面
		aRect = new Rect (194.0f, 210.0f, 20.0f, 20.0f);
		itsPlane = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect);

		// 外縁
    	aBorder = new Vector4 (9.0f, 9.0f, 9.0f, 9.0f);
		aRect = new Rect (218.0f, 210.0f, 20.0f, 20.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsRim = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect, aBorder);

		// 壁
    	aBorder = new Vector4 (4.0f, 0.0f, 4.0f, 0.0f);
		aRect = new Rect (218.0f, 240.0f, 20.0f, 8.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		// This border has only left and right insets, so slicing keeps the two ends and stretches
		// just the middle across the width.
		itsLine = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect, aBorder);

		// 背景
		aRect = new Rect (242.0f, 242.0f, 12.0f, 12.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsBack = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect);

		// 配色
		aRect = new Rect (242.0f, 226.0f, 12.0f, 12.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsColor = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect);

		// 数値枠
    	aBorder = new Vector4 (5.0f, 5.0f, 5.0f, 5.0f);
		aRect = new Rect (242.0f, 210.0f, 12.0f, 12.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		// UI sprites from here on use 200 pixels per unit; the dead-end text and the banner go
		// back to 80.
		itsNumber = Sprite.Create (itsBaseTexture, aRect, thePivot, 200.0f, 0, SpriteMeshType.FullRect, aBorder);

		// 遊び方のページマーク
		aRect = new Rect (2.0f, 182.0f, 92.0f, 24.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsPageMark = Sprite.Create (itsBaseTexture, aRect, thePivot, 200.0f, 0, SpriteMeshType.FullRect);

		// トグルの枠
		aRect = new Rect (98.0f, 182.0f, 24.0f, 24.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsTgBack = Sprite.Create (itsBaseTexture, aRect, thePivot, 200.0f, 0, SpriteMeshType.FullRect);

		// トグルのチェック印
		aRect = new Rect (130.0f, 186.0f, 16.0f, 16.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsTgCheck = Sprite.Create (itsBaseTexture, aRect, thePivot, 200.0f, 0, SpriteMeshType.FullRect);

		// スライダのつまみ
		aRect = new Rect (198.0f, 2.0f, 40.0f, 40.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsKnob = Sprite.Create (itsBaseTexture, aRect, thePivot, 200.0f, 0, SpriteMeshType.FullRect);

		// 行き止まりの文言
		aRect = new Rect (2.0f, 102.0f, 236.0f, 76.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		// The dead-end text is 236 by 76 pixels, which is 2.95 by 0.95 units at 80 pixels per
		// unit.
		itsDeadEnd = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect);

		// ゲーム名
		aRect = new Rect (2.0f, 2.0f, 192.0f, 96.0f);
		thePivot = new Vector2 (0.5f, 0.5f);
		itsBanner = Sprite.Create (itsBaseTexture, aRect, thePivot, 80.0f, 0, SpriteMeshType.FullRect);
	}

	// 矩形ブロックのテーブルを参照する
	public static Sprite[] GetBlockTable()
	{
		// Returns the array itself, so a caller writing into it changes the table for every other
		// caller.
		return itsInstance.itsBlocks;
	}

	// 枠を参照する
	public static Sprite GetFrame()
	{
		return itsInstance.itsFrame;
	}

	// 平面を参照する
	public static Sprite GetPlane()
	{
		return itsInstance.itsPlane;
	}

	// 外縁を参照する
	public static Sprite GetRim()
	{
		return itsInstance.itsRim;
	}

	// 中線を参照する
	public static Sprite GetLine()
	{
		return itsInstance.itsLine;
	}

	// 背景を参照する
	public static Sprite GetBack()
	{
		return itsInstance.itsBack;
	}

	// 配色を参照する
	public static Sprite GetColor()
	{
		return itsInstance.itsColor;
	}

	// 数値枠を参照する
	public static Sprite GetNumber()
	{
		return itsInstance.itsNumber;
	}

	// 遊び方のページマークを参照する
	public static Sprite GetPageMark()
	{
		return itsInstance.itsPageMark;
	}

	// トグルの枠を参照する
	public static Sprite GetTgBack()
	{
		return itsInstance.itsTgBack;
	}

	// トグルのチェック印を参照する
	public static Sprite GetTgCheck()
	{
		return itsInstance.itsTgCheck;
	}

	// スライダのつまみを参照する
	public static Sprite GetKnob()
	{
		return itsInstance.itsKnob;
	}

	// 行き止まりの文言を参照する
	public static Sprite GetDeadEnd()
	{
		return itsInstance.itsDeadEnd;
	}

	// ゲーム名を参照する
	public static Sprite GetBanner()
	{
		return itsInstance.itsBanner;
	}
}
