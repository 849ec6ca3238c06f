/*
 * Gives the toggle's Background image the frame sprite and its Checkmark child the check sprite,
 * then removes this component; both children must exist under these names.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleImageSetup : MonoBehaviour
{
	// Startが実行される前に呼び出される
	private void Start()
	{
		// トグルにスプライトを追加する
		Transform aBackground = transform.Find("Background");

		// トグルの枠にスプライトを追加する
		Image aBackImage = aBackground.GetComponent<Image>();
		aBackImage.sprite = GameSpriteProvider.GetTgBack();

		// トグルのチェックマークにスプライトを追加する
		Image aCheckImage = aBackground.Find("Checkmark").GetComponent<Image>();
		aCheckImage.sprite = GameSpriteProvider.GetTgCheck();

		// 役目を終えたので削除する
		Destroy (this);
	}
}
