/*
 * Manages the row of fingerprint icons in the HUD, handing them out one at a time and showing or
 * hiding the HUD by playing its legacy animation forward or backward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class TakeFingerprintsPuzzleHUDView : MonoBehaviour
    {
        [SerializeField]
        private GameObject FingerprintIcon;

        private List<GameObject> _icons;

        /// <summary>
        /// The serialized icon counts as the first one, so an amount of 3 adds two clones, and an
        /// amount of 1 or less uses the original only.
        /// </summary>
        public void SetupFingerprintIcons (int amount)
        {
            _icons = new List<GameObject> ();
            _icons.Add (FingerprintIcon);
            for (int i = 0; i < amount - 1; i++)
            {
                GameObject icon = (GameObject)Instantiate (FingerprintIcon);
                icon.transform.SetParent (transform);
                _icons.Add (icon);
            }
        }

        /// <summary>
        /// Icons are handed out in creation order and removed from the list. The method returns
        /// null once all of them are used up, and it needs SetupFingerprintIcons to have run first.
        /// </summary>
        public GameObject GetFingerprintIcon ()
        {
            GameObject icon = null;
            if (_icons.Count > 0)
            {
                icon = _icons[0];
                _icons.RemoveAt (0);
            }
            return icon;
        }

        public void ToggleHUD (bool status)
        {
            // The object is activated first so the coroutine can run even when hiding, and any
            // running animation is stopped.
            gameObject.SetActive (true);
            StopAllCoroutines ();
            StartCoroutine (HudAnimationCoroutine (status));
        }

        private IEnumerator HudAnimationCoroutine (bool status)
        {
            animation[animation.clip.name].speed = status ? 1f : -1f;
            animation[animation.clip.name].normalizedTime = status ? 0f : 1f;
            animation.Play ();
            while (animation.isPlaying)
            {
                yield return null;
            }
            if (!status)
            {
                gameObject.SetActive (false);
            }
        }
    }
}
