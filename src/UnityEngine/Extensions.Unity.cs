using System;
using System.Collections;
using UnityEngine.UI;

namespace UnityEngine {
	/// <summary>
	/// Helpers on Unity's types used by the views: vectors, child objects, images and legacy
	/// animations.
	/// </summary>
	public static class UnityExtensions {
		public static Vector2 ReplaceX(this Vector2 vector, float x) {
			vector.x = x;
			return vector;
		}

		public static Vector3 ReplaceX(this Vector3 vector, float x) {
			vector.x = x;
			return vector;
		}

		/// <summary>
		/// A new GameObject under the transform, keeping its local position, rotation and scale.
		/// </summary>
		public static GameObject CreateEmptyChildGameObject(this Transform parent) {
			var go = new GameObject();
			go.transform.SetParent(parent, false);
			return go;
		}

		public static T CreateChildGameObjectWithComponent<T>(this Transform parent) where T : Component {
			return parent.CreateEmptyChildGameObject().AddComponent<T>();
		}

		/// <summary>
		/// Sizes the image to its sprite's size in pixels.
		/// </summary>
		public static void SetRealNativeSize(this Image image) {
			image.rectTransform.sizeDelta = new Vector2(image.sprite.rect.width, image.sprite.rect.height);
		}

		/// <summary>
		/// Plays the clip from its end to its start.
		/// </summary>
		public static void PlayBackwards(this Animation animation, string name = null) {
			name = name ?? animation.clip.name;
			animation[name].speed = -1f;
			animation[name].time = animation[name].length;
			animation.Play(name);
		}

		public static void BlendBackwards(this Animation animation, string name) {
			animation[name].speed = -1f;
			animation[name].time = animation[name].length;
			animation.Blend(name, 1f, 0f);
		}

		/// <summary>
		/// Plays the animation's clip forward, or backward when forward is false.
		/// </summary>
		public static IEnumerator PlayAnimationRoutine(this Animation animation, bool forward) {
			return animation.PlayAnimationRoutine(animation.clip, forward);
		}

		/// <summary>
		/// Plays the clip (the animation's own when none is given) and ends when it has played out,
		/// or at once at the clip's end once skip answers true.
		/// </summary>
		public static IEnumerator PlayAnimationRoutine(this Animation animation, AnimationClip clip = null, bool forward = true, Func<bool> skip = null) {
			string name = (clip ?? animation.clip).name;
			if (forward) {
				animation[name].speed = 1f;
				animation[name].time = 0f;
				animation.Play(name);
			} else {
				animation.PlayBackwards(name);
			}
			while (animation.IsPlaying(name)) {
				if (skip != null && skip()) {
					animation[name].normalizedTime = forward ? 1f : 0f;
					animation.Stop(name);
					yield break;
				}
				yield return null;
			}
		}
	}
}
