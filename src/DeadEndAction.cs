/*
 * On first enable, gives the background and its DeadEndMsg child their sprites, sizes the
 * background to 6 by 1 units, then removes this component.
 */
using UnityEngine;

public class DeadEndAction: MonoBehaviour
{
	// オブジェクトが活性化される時に呼び出される
	private void OnEnable()
	{
		// 背景を配色する
		SpriteRenderer aSpriteRenderer = GetComponent<SpriteRenderer>();
		aSpriteRenderer.sprite = GameSpriteProvider.GetColor();
		aSpriteRenderer.size = new Vector2 (6.0f, 1.0f);

		// 行き止まりの文言にスプライトを設定する
		SpriteRenderer aDeadEnd = transform.Find ("DeadEndMsg").GetComponent<SpriteRenderer>();
		aDeadEnd.sprite = GameSpriteProvider.GetDeadEnd();

		// 役目を終えたので削除する
		Destroy (this);
	}
}
