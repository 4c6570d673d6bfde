/*
 * Plays a one-shot marker at a screen position. It activates itself, moves there, plays its
 * animation and particles, and deactivates once both have stopped. Calling it while a marker is
 * active stops that one first, so the new one restarts from the beginning.
 */
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Alsanor.HiddenGame.Views.HOScene {
    public class MissedClickAnimation : MonoBehaviour {
        public ParticleSystem particles;

        public void PlayAnimation(Vector2 position) {
            if(gameObject.activeSelf) { //make sure new animation can play by resetting it
                StopAnimation();
            }

            gameObject.SetActive(true);
            StartCoroutine(AnimationRoutine(position));
        }

        IEnumerator AnimationRoutine(Vector2 position) {
            RectTransform rectTrans = GetComponent<RectTransform>();

            Vector3 pos = position;
            // Only x and y come from the given position; the transform keeps its current depth.
            pos.z = rectTrans.position.z;

            rectTrans.position = pos;

            animation.Play();
            particles.Play(true);

            // Waits until both the particles and the animation have finished.
            while(particles.isPlaying || animation.isPlaying) {
                yield return null;
            }

            StopAnimation();
        }

        void StopAnimation() {
            particles.Stop();
            animation.Stop();

            gameObject.SetActive(false);
        }

    }
}
