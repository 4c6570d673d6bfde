/*
 * Reports each 2D trigger enter as true and each exit as false through Collision, which the
 * crosshair uses to track whether it is over the target.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle.Timing
{
    [RequireComponent(typeof(Animation))]
    public class TimingPuzzleCrosshairCollider : MonoBehaviour
    {
        public Image CrosshairImage;
        public Signal<bool> Collision = new Signal<bool>();

        void OnTriggerEnter2D()
        {
            Collision.Dispatch(true);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            Collision.Dispatch(false);
        }
    }
}
