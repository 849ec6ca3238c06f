/*
 * Shows the application's version string in this object's Text once, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionDisplayAction : MonoBehaviour
{
	// オブジェクトが更新される前に呼び出される
	private void Start()
	{
		// バージョン表示をする
		Text theText = GetComponent<Text>();
		theText.text = Application.version;

		// 機能を終えたので消える
		Destroy (this);
	}
}
