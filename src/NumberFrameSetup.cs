/*
 * Puts the provider's number-frame sprite on this object's Image, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberFrameSetup : MonoBehaviour
{
	// Startが実行される前に呼び出される
	private void Start()
	{
		// Numberに枠スプライトを追加する
		Image aFrameImage = GetComponent<Image>();
		aFrameImage.sprite = GameSpriteProvider.GetNumber();

		// 役目を終えたので削除する
		Destroy (this);
	}
}
