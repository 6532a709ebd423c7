using UnityEngine;

// It is used to auto destroy a game object after delay
public class AutoDestroy : MonoBehaviour {
	public float delay = 0.5f;

	void OnEnable () {
		Invoke ("Destroy", delay);
	}

	void Destroy () {
		SpawnerManager.Instance.Destroy (gameObject);
	}
}
