/*
 * Puts the provider's page-mark sprite on this object's Image, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageMarkSetup : MonoBehaviour
{
	// Startが実行される前に呼び出される
	private void Start()
	{
		// ページマークにスプライトを追加する
		Image aPageMark = GetComponent<Image>();
		aPageMark.sprite = GameSpriteProvider.GetPageMark();

		// 役目を終えたので削除する
		Destroy (this);
	}
}
