/*
 * Lazily creates one store for the running platform, plus a persistent callback GameObject whose
 * name is passed to the store so native code can send callbacks to it.
 */
using UnityEngine;
namespace Alsanor.InAppPurchase {
	public static class Store {
		
		const string GameObjectName = "PaymentGameObject";
		static GameObject _callbackGameObject;
		static IStore store;

		public static IStore GetStore() {
			if (store == null) {

				//create GameObject for the callbacks to the native code
				_callbackGameObject = new GameObject(GameObjectName);
				MonoBehaviour.DontDestroyOnLoad(_callbackGameObject);

				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					AppleStoreBehaviour behaviour = _callbackGameObject.AddComponent<AppleStoreBehaviour>();
					store = new AppleStore(GameObjectName);
					behaviour.store = (AppleStore)store;
				} else if (Application.platform == RuntimePlatform.Android) {
					GooglePlayStoreBehaviour behaviour = _callbackGameObject.AddComponent<GooglePlayStoreBehaviour>();
					store = new GooglePlayStore(GameObjectName);
					behaviour.store = (GooglePlayStore)store;
				} else {
					// Other platforms get StubStore with an empty name; the GameObject still
					// exists but has no callback component.
					store = new StubStore(string.Empty);
				}
			}

			return store;
		}
	}
}
