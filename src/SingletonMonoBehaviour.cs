using UnityEngine;

/// <summary>
/// シングルトン
/// </summary>
/// <typeparam name="T">その継承型</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	// privateなstatic変数
	private static T instance;

	// コードから実体の取得用
	public static T Instance {
		// Finds the instance lazily on first access and caches it; this can still return null when
		// no such object is in the scene.
		get {
			// 実体がなかったら
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				// それでも実体がなかったら
				if (instance == null) {
				}
			}

			// 実体を返す
			return instance;
		}
	}
}
