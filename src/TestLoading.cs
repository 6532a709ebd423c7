/*
 * While enabled, each loading sprite is turned by fixedDeltatime on every step, with a wait of
 * fixedDeltatime seconds between steps. Disabling stops the loop, and enabling starts a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TestLoading:MonoBehaviour
{
	public Image logoImage;
	public Sprite[] logoSprites;

	public RotateGameObject[] loadingSprites;
	public float fixedDeltatime = 0.001f;
	public float rotatingSpeed = 0.1f;


	public void InitLogo(int level) {
	}

	void OnEnable() {
		StartCoroutine(LoadingGUI());
	}

	IEnumerator LoadingGUI() {
		while (true) {
			foreach (RotateGameObject loadingSprite in loadingSprites) {
				loadingSprite.RotateManually(fixedDeltatime);
			}
			yield return new WaitForSeconds(fixedDeltatime);
		}
	}

	void OnDisable() {
		StopAllCoroutines();
	}
}
