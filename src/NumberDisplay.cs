/*
 * Shows an integer right-aligned in four characters. It can overwrite the last digits with
 * asterisks, and it can blink the current string, 0.1 s off and 0.1 s on per count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NumberDisplay : MonoBehaviour
{
	// 数値を表示するText
	public Text itsText;

	// 表示している4桁の文字列
	private string itsValueString = "    ";

	// 数値を右詰めで表示する
	public void SetValue (int theValue)
	{
		itsValueString = theValue.ToString().PadLeft (4);
		itsText.text = itsValueString;
	}

	// 下の桁からアスタリスク表示する
	public void CancelValue (int theCount)
	{
		int aCount = Mathf.Min (theCount, 4);
		// Example: "1234" with a count of 2 gives "12**"; counts above 4 are capped at 4.
		itsValueString = itsValueString.Substring (0, 4 - aCount) + new string ('*', aCount);
		itsText.text = itsValueString;
	}

	// 点滅させる
	public void Blink (int theCount)
	{
		StopAllCoroutines();
		StartCoroutine (BlinkSequence (theCount));
	}

	// 点滅のシーケンス
	private IEnumerator BlinkSequence (int theCount)
	{
		for (int i = 0; i < theCount; i++)
		{
			// 消す
			itsText.text = "";
			yield return new WaitForSeconds (0.1f);

			// 表示する
			itsText.text = itsValueString;
			yield return new WaitForSeconds (0.1f);
		}
	}
}
