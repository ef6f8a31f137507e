/*
 * A generic MonoBehaviour base that caches one scene object of type T. Instance searches the scene
 * with FindObjectOfType whenever the cache is null, and Unity also treats a destroyed object as
 * null. Awake and Start only fill the cache early.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZalviZo {
	public class Singleton<T> : MonoBehaviour where T : UnityEngine.Object {

		private static T s_instance;

		// Awake
		private void Awake () {
			s_instance = Instance;
		}

		private void Start () {
			s_instance = Instance;
		}

		public static T Instance {
			get {
				if (s_instance == null) {
					// If no object of type T exists, this stays null and the search runs again on
					// the next access.
					s_instance = (T) FindObjectOfType (typeof(T));
					return s_instance;
				} else {
					return s_instance;
				}
			}
		}
	}
}
