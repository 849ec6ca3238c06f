/*
 * Gives this renderer the provider's rim sprite at 12 by 12 units, then removes this component.
 */
using UnityEngine;

public class ScreenRimSetup : MonoBehaviour
{
	// Startが実行される前に呼び出される
	private void Start()
	{
		// 外縁用スプライトレンダラを設定する
		SpriteRenderer aSpriteRenderer = GetComponent<SpriteRenderer>();
		aSpriteRenderer.sprite = GameSpriteProvider.GetRim();
		aSpriteRenderer.size = new Vector2 (12.0f, 12.0f);

		// 役目を終えたので削除する
		Destroy (this);
	}
}
