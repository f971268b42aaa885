/*
 * Turns the customization preview while one of two on-screen buttons is held. Pressing either
 * button stops any running rotation and starts a coroutine that turns rotationObj about its up
 * axis every frame. Releasing a button stops that coroutine. Only one rotation coroutine is
 * tracked at a time.
 */
using System.Collections;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Menu.Customization
{
    public class CustomizationCharacterRotation : MonoBehaviour
    {
        [SerializeField]
        private Transform rotationObj;
        [SerializeField]
        private float rotationSpeed;
        [SerializeField]
        private EventTriggerCallbacks rightButton;
        [SerializeField]
        private EventTriggerCallbacks leftButton;

        private bool rightDown;
        private bool leftDown;

        private enum Rotate
        {
            Clockwise,
            Conterclockwise
        }

        /// <summary>
        /// Handle of the last rotation started, used to stop it on the next press or release.
        /// </summary>
        private Coroutine StartRotationCr;

        private void Start()
        {
            // Both buttons share one handler, which tells them apart by the button reference
            // passed with the event.
            rightButton.Pressed += RotateButtonStateChanged;
            leftButton.Pressed += RotateButtonStateChanged;
        }

        private void OnDestroy()
        {
            rightButton.Pressed -= RotateButtonStateChanged;
            leftButton.Pressed -= RotateButtonStateChanged;
        }

        private void RotateButtonStateChanged(EventTriggerCallbacks button, bool pressed)
        {
            // The right button maps to Conterclockwise, a positive angle each frame; the left maps
            // to Clockwise, a negative one.
            if (button == rightButton && pressed)
            {
                if(StartRotationCr != null)
                {
                    StopCoroutine(StartRotationCr);
                }
                // Stopping before starting keeps only one rotation running, even when both buttons
                // are pressed in turn.
                StartRotationCr = StartCoroutine(StartRotation(Rotate.Conterclockwise));
            }
            else
            if (button == rightButton && !pressed)
            {
                if (StartRotationCr != null)
                {
                    StopCoroutine(StartRotationCr);
                }
            }
            else if (button == leftButton && pressed)
            {
                if (StartRotationCr != null)
                {
                    StopCoroutine(StartRotationCr);
                }
                StartRotationCr = StartCoroutine(StartRotation(Rotate.Clockwise));
            }
            else
            if (button == leftButton && !pressed)
            {
                // Any release stops the tracked rotation, even one started by the other button.
                // For example, press left, press right, then release left, and the right-button
                // rotation stops.
                if (StartRotationCr != null)
                {
                    StopCoroutine(StartRotationCr);
                }
            }
        }

        /// <summary>
        /// Runs until stopped; turns each frame by that frame's unscaled time times rotationSpeed in
        /// degrees, so the speed does not depend on the frame rate and the paused menu still turns.
        /// </summary>
        private IEnumerator StartRotation(Rotate direction)
        {
            if(direction == Rotate.Conterclockwise)
            {
                while(true)
                {
                    // With a rotationSpeed of 90 and a 0.02-second frame, this turns 1.8 degrees.
                    rotationObj.Rotate(Vector3.up, Time.unscaledDeltaTime * rotationSpeed);
                    yield return null;
                }
            }
            else
            {
                while (true)
                {
                    rotationObj.Rotate(Vector3.up, -Time.unscaledDeltaTime * rotationSpeed);
                    yield return null;
                }
            }
        }
    }
}
