/*
 * Runs the help window. Enabling the object fades in the panel background, then reveals the page
 * text and unlocks the page and close buttons; CloseHelp reverses this and finally deactivates the
 * object. Each of the four pages is read from its TextAsset the first time it is shown and cached
 * in itsHelpString. A page mark slides toward the selected page, moved in Update. The current page
 * survives closing, so reopening shows the last page viewed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
	// 遊び方のページ
	public TextAsset[] itsHelpText = new TextAsset[4];

	// ページ選択ボタンの管理用
	public UiButtonSwitcher[] itsPageButton = new UiButtonSwitcher[4];

	// 遊び方の表示領域
	public Text itsDisplayText;

	// ページマークの表示に使用する
	public Transform itsPageMark;

	// 閉じるボタンを操作不可にするため
	public UiButtonSwitcher itsCloseButton;

	// ページの内容を格納する
	private string[] itsHelpString = new string[4];

	// 遊び方ウィンドウ
	private GameObject itsGameObject;

	// 遊び方コンテント
	private GameObject itsHelpContents;

	// 背景イメージ
	private Image itsBackImage;

	// 背景透過度
	private float itsBackAlpha;

	// 開いているページ
	private int itsCurrentPage = -1;

	// 背景色の初期値
	private Color itsBackColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);

	// ページマークの目標位置
	private float itsMarkTarget = -90.0f;

	// ページマークの現在のX位置
	private float itsMarkPosX = -90.0f;

	// ページマークの位置
	private Vector3 itsMarkPosition = new Vector3 (-90.0f, -199.0f, 0.0f);

	// 定期処理
	private void Update()
	{
		// ページマークを移動する
		if (itsPageMark && itsMarkPosX != itsMarkTarget)
		{
			// Moves 960 units per second (16 per frame at 60 fps) and snaps onto the target
			// instead of passing it.
			if (itsMarkPosX < itsMarkTarget)
			{
				itsMarkPosX += 16.0f * 60.0f * Time.deltaTime;
				if (itsMarkTarget < itsMarkPosX)
				{
					itsMarkPosX = itsMarkTarget;
				}
			}
			else
			{
				itsMarkPosX -= 16.0f * 60.0f * Time.deltaTime;
				if (itsMarkPosX < itsMarkTarget)
				{
					itsMarkPosX = itsMarkTarget;
				}
			}
			itsMarkPosition.x = itsMarkPosX;
			itsPageMark.localPosition = itsMarkPosition;
		}
	}

	// オブジェクトが活性化される時に呼び出される
	private void OnEnable()
	{
		// コンポーネントを取得する
		if (! itsGameObject)
		{
			itsGameObject = gameObject;
		}
		if (! itsHelpContents)
		{
			itsHelpContents = transform.Find ("HelpPanel").Find ("HelpContents").gameObject;
		}
		if (! itsBackImage)
		{
			itsBackImage = transform.Find ("HelpPanel").GetComponent<Image>();
		}

		// 遊び方の表示位置と中身を設定する
		if (itsCurrentPage < 0)
		{
			// Runs only on the first enable; later openings keep the page that was current at
			// closing.
			itsCurrentPage = 0;
			itsHelpString[itsCurrentPage] = itsHelpText[itsCurrentPage].text;
			itsDisplayText.text = itsHelpString[itsCurrentPage];
		}

		// 表示開始のシーケンスを開始する
		StartCoroutine ("OpenHelpSequence");
	}

	// 表示開始のシーケンス
	private IEnumerator OpenHelpSequence()
	{
		// 背景がズリ下がるのを防ぐため
		yield return new WaitForSeconds (0.1f);

		// 背景をフェードインして表示する
		float theStartTime = Time.time;
		while ((Time.time - theStartTime) < 0.3f)
		{
			// Alpha grows 3.33 per second and reaches about 0.999 at 0.3 s, so it is then set to
			// exactly 1.
			itsBackAlpha = (Time.time - theStartTime) * 3.33f;
			itsBackColor.a = itsBackAlpha;
			itsBackImage.color = itsBackColor;
			yield return null;
		}
		itsBackAlpha = 1.0f;
		itsBackColor.a = itsBackAlpha;
		itsBackImage.color = itsBackColor;

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// ページ選択ボタンを操作可にする
		for (int i = 0; i < 4; i++)
		{
			// The current page's button stays non-interactable so its toggle cannot be turned off.
			if (i != itsCurrentPage)
			{
				itsPageButton[i].SetInteractable (true);
			}
		}

		// 閉じるボタンを操作可にする
		itsCloseButton.SetInteractable (true);

		// 遊び方コンテントを表示する
		itsHelpContents.SetActive (true);
	}

	// 別のページに変更する
	public void MovePage (int thePage)
	{
		// 現在と違うページであること
		if (thePage != itsCurrentPage)
		{
			// 前のページのトグルを解除できる状態に変更する
			itsPageButton[itsCurrentPage].SetInteractable (true);

			// ページ変更
			itsCurrentPage = thePage;

			// 遊び方の表示位置と中身を設定する
			if (itsHelpString[itsCurrentPage] == null)
			{
				itsHelpString[itsCurrentPage] = itsHelpText[itsCurrentPage].text;
			}
			itsDisplayText.text = itsHelpString[itsCurrentPage];

			// 指定ページのトグルを解除できない状態に変更する
			itsPageButton[itsCurrentPage].SetInteractable (false);

			// Pages sit 60 units apart: page 0 puts the mark at -90, matching its start position,
			// and page 3 at 90.
			itsMarkTarget = itsCurrentPage * 60.0f - 90.0f;
		}
	}

	// 遊び方を終了する
	public void CloseHelp()
	{
		// 遊び方の終了シーケンスを開始する
		StartCoroutine ("CloseHelpSequence");
	}

	// 遊び方の終了シーケンス
	IEnumerator CloseHelpSequence()
	{
		// 遊び方が閉じちゃう時間が出来るまで待つ
		yield return null;

		// 遊び方コンテントを非表示にする
		itsHelpContents.SetActive (false);

		// ページ選択ボタンを操作不可にする
		for (int i = 0; i < 4; i++)
		{
			// Every page button, the current one included, is locked while closing.
			itsPageButton[i].SetInteractable (false);
		}

		// 閉じるボタンを操作不可にする
		itsCloseButton.SetInteractable (false);

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// 背景をフェードアウトして非表示にする
		float theStartTime = Time.time;
		while ((Time.time - theStartTime) < 0.3f)
		{
			// The fade-in rate runs in reverse, and alpha is forced to 0 after the loop.
			itsBackAlpha = 1.0f - (Time.time - theStartTime) * 3.33f;
			itsBackColor.a = itsBackAlpha;
			itsBackImage.color = itsBackColor;
			yield return null;
		}
		itsBackAlpha = 0.0f;
		itsBackColor.a = itsBackAlpha;
		itsBackImage.color = itsBackColor;

		// ちょっと待つ
		yield return new WaitForSeconds (0.1f);

		// 遊び方ウィンドウを非表示にする
		itsGameObject.SetActive (false);
	}
}
