/*
 * Puts the knob sprite on the Handle image under Handle Slide Area, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderImageSetup : MonoBehaviour
{
	// Startが実行される前に呼び出される
	private void Start()
	{
		// スライダにスプライトを追加する
		Image aHandleImage = transform.Find ("Handle Slide Area").Find ("Handle").GetComponent<Image>();
		aHandleImage.sprite = GameSpriteProvider.GetKnob();

		// 役目を終えたので削除する
		Destroy (this);
	}
}
