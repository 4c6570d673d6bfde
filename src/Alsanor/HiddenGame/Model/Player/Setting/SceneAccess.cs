/*
 * Describes one access change to a scene: a type, a value and the scene, held as a JSON-ignored
 * Scene object or as its id, with SceneId preferring the linked Scene's Id. Opposite returns an
 * access for the same scene with the type flipped: expansion and contraction swap, lock and unlock
 * swap, and other types stay.
 */
using LitJson;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class SceneAccess
	{
		public AccessType Type;
		
		private string _sceneId;		
		private int _value = 1;

		public SceneAccess()
		{
		}

		public int Value {
			get {
				return _value;
			}
			
			set {
				// Clamp raises anything below 1 to 1 and leaves larger values as they are, so 0 or
				// -3 store 1 and 5 stores 5.
				_value = Mathf.Clamp(value, 1, value);
			}
		}

		[JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public Scene Scene { get; set; }

		public string SceneId {
			get {
				return Scene != null ? Scene.Id : _sceneId;
			}
			
			set {
				_sceneId = value;
			}
		}
		
		public SceneAccess Opposite () {
			AccessType type = Type;
			switch (Type) {
			case AccessType.SceneExpansion:
				type = AccessType.SceneContraction;
				break;
			case AccessType.SceneContraction:
				type = AccessType.SceneExpansion;
				break;
			case AccessType.SceneLock:
				type = AccessType.SceneUnlock;
				break;
			case AccessType.SceneUnlock:
				type = AccessType.SceneLock;
				break;
			}

			return new SceneAccess { Type = type, Value = Value * -1, Scene = Scene };
		}
	}
}
