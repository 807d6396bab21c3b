/*
 * Stand-in for TouchScript's TapGesture: its Tapped event is raised by the host's `tap` command.
 */
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class TapGesture : MonoBehaviour
    {
        public event EventHandler<EventArgs> Tapped;

        /// <summary>Raises Tapped, as a recognised tap does.</summary>
        public void Tap()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
