/*
 * Drives gamepad navigation as a singleton: each frame it reads the active InControl device, turns
 * Action1 into down, held and up events on the current button, and turns filtered direction
 * presses into MoveSelection calls on the current window. SelectButton is the one place where the
 * selection changes; it fires pointer exit, move and enter events and moves the highlight, which
 * then blocks further moves for waitTime seconds. Windows can be activated at once or after a
 * delay through a coroutine, and device attach and detach events switch the whole system on and
 * off.
 */
using InControl;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityExtensions;

namespace ButtonsHighlightSystem {
    public class ButtonsHighlightManager : UnitySingleton<ButtonsHighlightManager> {

        #region delegates
        public event System.Action<ButtonComponent, ButtonComponent> OnPointerMove;
        #endregion

        public const float k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED = 1f;

        #region helper fields
        /// <summary>
        /// Smooths the device direction each frame; with StateThreshold 0.5 a direction counts as
        /// pressed only past half deflection, and WasPressed fires once per push, so holding the
        /// stick moves a single step.
        /// </summary>
        private TwoAxisInputControl filteredDirection;
        private InputDevice inputDevice;
        #endregion

        public GameObject buttonHighlight; //highlight prefab to use
        public WindowComponent defaultWindow; // default window to activate

        /// <summary>
        /// When true, attaching the first device calls EnableHighlightSystem with defaultWindow.
        /// </summary>
        public bool enableHighlightSystemOnPadConnected = true;

        public ButtonsDetectionMethod buttonsDetecionMethod = ButtonsDetectionMethod.MIXED;

        #region helper fields
        private ButtonComponent currentButton = null;
        public WindowComponent currentWindow = null;
        #endregion

        public List<WindowComponent> windows = new List<WindowComponent>(); // for all components of window type

        #region focus bools
        private bool highlightSystemEnabled = false;
        private bool padConnected = false;
        #endregion

        /// <summary>
        /// Cooldown in real seconds after each highlight move, during which Update ignores
        /// direction presses.
        /// </summary>
        private float waitTime = 0.2f;

        private bool canMoveSelection = true;

        private float highlightScaler = 215f;

        #region monobehaviours
        /// <summary>
        /// Subscribes to InControl's static device events, which OnDestroy removes again; any
        /// device already present at start counts as a connected pad. The InControlManager object
        /// is reparented under this one before the highlight is created.
        /// </summary>
        void Awake() {
            InputManager.OnDeviceAttached += HandleOnDeviceAttached;
            InputManager.OnDeviceDetached += HandleOnDeviceDetached;

            if (InputManager.Devices != null) {
                if (InputManager.Devices.Count > 0) {
                    this.padConnected = true;
                }
            }

            if (InControlManager.Instance != null)
                InControlManager.Instance.transform.parent = this.transform;

            filteredDirection = new TwoAxisInputControl();
            filteredDirection.StateThreshold = 0.5f;

            CreateHighlight();
        }

        void Update() {
            if (highlightSystemEnabled) {
                if (padConnected) {
                    inputDevice = InputManager.ActiveDevice;

                    filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);

                    if (inputDevice.Action1.WasPressed) {
                        OnCurrentButtonDown();
                    }
                    if (inputDevice.Action1.IsPressed) {
                        OnCurrentButtonUpdate();
                    }
                    // On release the obsolete SendMessage path runs before the OnButtonUp event,
                    // and it logs a warning on every release.
                    if (inputDevice.Action1.WasReleased) {
                        ActivateCurrentButton();
                        OnCurrentButtonUp();
                    }

                    // The four directions are checked independently, but a successful move clears
                    // canMoveSelection through MoveHighlight, so a diagonal press moves at most
                    // once per frame; a move that finds no button leaves the flag set and lets the
                    // next direction try.
                    if (filteredDirection.Up.WasPressed) {
                        if (canMoveSelection) {
                            MoveSelection(MenuDirection.UP);
                        }
                    }
                    if (filteredDirection.Down.WasPressed) {
                        if (canMoveSelection) {
                            MoveSelection(MenuDirection.DOWN);
                        }
                    }

                    if (filteredDirection.Left.WasPressed) {
                        if (canMoveSelection) {
                            MoveSelection(MenuDirection.LEFT);
                        }
                    }

                    if (filteredDirection.Right.WasPressed) {
                        if (canMoveSelection) {
                            MoveSelection(MenuDirection.RIGHT);
                        }
                    }
                }
            }

            // Runs even while the system is disabled, keeping the highlight over the current
            // button's centre one unit lower on z; it is shown only while the system is enabled
            // and the button's GameObject is active in the hierarchy.
            if (currentButton != null) {
                Vector3 currentButtonPos = currentButton.ButtonBounds.center;
                currentButtonPos.z -= 1;
                buttonHighlight.transform.position = currentButtonPos;

                if (highlightSystemEnabled && currentButton.gameObject.activeInHierarchy) {
                    buttonHighlight.gameObject.SetActive(true);
                } else {
                    buttonHighlight.gameObject.SetActive(false);
                }
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            InputManager.OnDeviceAttached -= HandleOnDeviceAttached;
            InputManager.OnDeviceDetached -= HandleOnDeviceDetached;
        }
        #endregion

        /// <summary>
        /// Returns false for a window already listed; CollectAllWindows later replaces the whole
        /// list, dropping registrations made here.
        /// </summary>
        public bool RegisterWindowComponent(WindowComponent window) {
            if(!windows.Contains(window)) {
                windows.Add(window);
                return true;
            }
            return false;
        }

        public bool UnregisterWindowComponent(WindowComponent window) {
            return windows.Remove(window);
        }

        public void CollectAllWindows() {
            // FindObjectsOfType returns only active objects, so windows on inactive GameObjects
            // are left out.
            windows = new List<WindowComponent>(FindObjectsOfType<WindowComponent>());
        }

        /// <summary>
        /// Clears every window's links before any window rebuilds; both steps re-collect the
        /// windows from the scene.
        /// </summary>
        public void CreateConnectionsForAllWindows() {

            ClearButtonsConnectionsForAllWindows();

            CollectAllWindows();
            for (int i = 0; i < windows.Count; i++) {
                Debug.Log("Createing connections for \"" + windows[i].name + "\".");
                windows[i].CollectButtonsInWindow(true);
                windows[i].MakeButtonsConnections();
            }
        }

        public void ClearButtonsConnectionsForAllWindows() {
            CollectAllWindows();
            for (int i = 0; i < windows.Count; i++) {
                Debug.Log("Clearing connections for \"" + windows[i].name + "\".");
                windows[i].ClearButtonsConnections();
            }
        }


        public void ActivateWindow(WindowType type, float delay = 0f) {
            // List.Find returns null when no window has that type; with no delay nothing happens,
            // and with a delay currentWindow becomes null and the coroutine does nothing.
            ActivateWindow(windows.Find((WindowComponent x) => x.windowType == type), delay);
        }

        /// <summary>
        /// Immediate activation resumes at window.currentButton, while the delayed path selects
        /// window.defaultButton. StopCoroutine with the same name cancels any pending delayed
        /// activation, so only the latest request applies. A null window with zero delay is ignored
        /// and leaves the current window unchanged.
        /// </summary>
        public void ActivateWindow(WindowComponent window, float delay = 0f) {
            if (Mathf.Approximately(0f, delay)) {
                if (window != null) {
                    currentWindow = window;
                    currentWindow.Activate();
                    SelectButton(window.currentButton);
                }
            } else {
                StopCoroutine("ActivateWindowWithDelay");
                currentWindow = window;
                StartCoroutine("ActivateWindowWithDelay", delay);
            }
        }

        /// <summary>
        /// Does nothing when no window is active; otherwise forgets both window and button, so
        /// Update stops moving the highlight, and hides it.
        /// </summary>
        public void DeactivateCurrentWindow() {
            if (currentWindow != null) {
                currentWindow = null;
                currentButton = null;
                HideHighlight();
            }
        }

        public void DeactivateButtonHighlight() {
        }

        /// <summary>
        /// A null button, as returned when no neighbour exists, is ignored so the selection stays
        /// put. Listeners see exit on the old button, then OnPointerMove with the old button (null
        /// on the first selection) and the new one, then enter on the new one. currentWindow must
        /// be set, because the choice is stored back into it so reactivating the window resumes
        /// here. Selecting the current button again fires exit and enter on it.
        /// </summary>
        public void SelectButton(ButtonComponent btn) {
            if (btn != null) {
                if (currentButton != null)
                    OnPointerExit(currentButton);
                buttonHighlight.SetActive(true);
                TriggerOnPointerMove(currentButton, btn);
                currentButton = btn;

                MoveHighlight(currentButton.ButtonBounds.center);
                OnPointerEnter(currentButton);

                currentWindow.currentButton = currentButton;
            }
        }

        #region old method to invoke
        [System.ObsoleteAttribute("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void ActivateCurrentButton() {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            if (currentButton != null && currentWindow != null) {
                ActivateButton(currentButton);
            }
        }

        [System.ObsoleteAttribute("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void ActivateButton(ButtonComponent btn) {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            if (btn != null) {
                btn.Activate();
            }
        }
        #endregion

        /// <summary>
        /// Each forwarding method needs both a current button and an active window, so input after
        /// DeactivateCurrentWindow reaches no button.
        /// </summary>
        public void OnCurrentButtonDown() {
            if (currentButton != null && currentWindow != null) {
                currentButton.TriggerOnButtonDown();
            }
        }

        public void OnCurrentButtonUpdate() {
            if (currentButton != null && currentWindow != null) {
                currentButton.TriggerOnButtonUpdate();
            }
        }

        public void OnCurrentButtonUp() {
            if (currentButton != null && currentWindow != null) {
                currentButton.TriggerOnButtonUp();
            }
        }

        public void OnPointerEnter(ButtonComponent handler) {
            if (handler != null) {
                handler.TriggerOnPointerEnter();
            }
        }

        public void OnPointerExit(ButtonComponent handler) {
            if (handler != null) {
                handler.TriggerOnPointerExit();
            }
        }

        #region enable/disable methods
        public void EnableHighlightSystem() {
            EnableHighlightSystem(defaultWindow);
        }

        /// <summary>
        /// With a null window, ActivateWindow does nothing but the system is still marked enabled,
        /// so Update reads input with no window to move in.
        /// </summary>
        public void EnableHighlightSystem(WindowComponent window) {
            if (buttonHighlight) {
                buttonHighlight.SetActive(true);
            }
            ActivateWindow(window);
            highlightSystemEnabled = true;
        }

        public void DisableHighlightSystem() {
            highlightSystemEnabled = false;
            if (buttonHighlight != null) {
                buttonHighlight.SetActive(false);
            }
        }

        public void HideHighlight() {
            if (buttonHighlight != null) {
                buttonHighlight.SetActive(false);
            }
        }
        #endregion

        #region helper methods
        /// <summary>
        /// The window's MoveSelection picks the target; a null result is ignored by SelectButton.
        /// </summary>
        void MoveSelection(MenuDirection dir) {
            if (currentWindow != null) {
                SelectButton(currentWindow.MoveSelection(dir));
            }

        }

        /// <summary>
        /// Both spaces place the highlight one unit lower on z. canMoveSelection is cleared and the
        /// cooldown started even when no highlight exists.
        /// </summary>
        void MoveHighlight(Vector3 position, Space space = Space.World) {
            if (buttonHighlight != null) {
                switch (space) {
                    case Space.World: {
                            position.z -= 1;
                            buttonHighlight.transform.position = position;
                            break;
                        }
                    case Space.Self: {
                            position.z -= 1;
                            buttonHighlight.transform.localPosition = position;
                            break;
                        }
                }
            }
            canMoveSelection = false;
            StartCoroutine("AllowMoveSelection");
        }
        #endregion

        #region coroutines
        /// <summary>
        /// Counts with realtimeSinceStartup, so the cooldown is unaffected by Time.timeScale, and
        /// checks once per frame, so the flag returns on the first frame at or past waitTime.
        /// </summary>
        IEnumerator AllowMoveSelection() {
            float startTime = Time.realtimeSinceStartup;
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            while (elapsedTime < waitTime) {
                elapsedTime = Time.realtimeSinceStartup - startTime;
                yield return 0;
            }
            canMoveSelection = true;
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so this delay stretches or stops with Time.timeScale.
        /// currentWindow is read when the wait ends, so a later ActivateWindow or
        /// DeactivateCurrentWindow changes which window, if any, is activated.
        /// </summary>
        IEnumerator ActivateWindowWithDelay(float delay) {
            yield return new WaitForSeconds(delay);
            if (currentWindow) {
                currentWindow.Activate();
                SelectButton(currentWindow.defaultButton);
            }
        }
        #endregion

        void TriggerOnPointerMove(ButtonComponent from, ButtonComponent to) {
            if (OnPointerMove != null) {
                OnPointerMove(from, to);
            }
        }

        #region Highlight methods
        /// <summary>
        /// Only when no highlight was assigned in the Inspector, loads the Resources prefab at
        /// Prefabs/highlight, parents it to this object with unit local scale and shows or hides it
        /// to match highlightSystemEnabled, which is false during Awake. The local variable shadows
        /// the field until it is stored into this.buttonHighlight.
        /// </summary>
        void CreateHighlight() {
            if (buttonHighlight == null) {
                GameObject buttonHighlight = Instantiate(Resources.Load("Prefabs/highlight"), transform.position, Quaternion.identity) as GameObject;

                buttonHighlight.transform.parent = this.transform;
                this.buttonHighlight = buttonHighlight;
                buttonHighlight.transform.localScale = Vector3.one;
                buttonHighlight.SetActive(highlightSystemEnabled);
            }
        }
        #endregion

        #region events for padconnected
        /// <summary>
        /// Acts only on an attach while no pad is connected; later devices are ignored here, and
        /// Update reads InputManager.ActiveDevice rather than the stored device.
        /// </summary>
        void HandleOnDeviceAttached(InputDevice obj) {
            if (!padConnected) {
                inputDevice = obj;
                padConnected = true;
                if (buttonHighlight != null) {
                    buttonHighlight.SetActive(true);
                }
                if (enableHighlightSystemOnPadConnected) {
                    EnableHighlightSystem();
                }
            }
        }

        /// <summary>
        /// Runs for each detached device but disables the system only when no device remains.
        /// </summary>
        void HandleOnDeviceDetached(InputDevice obj) {
            if (InputManager.Devices == null || InputManager.Devices.Count == 0) {
                DisableHighlightSystem();
                padConnected = false;
                inputDevice = null;
            }
        }
        #endregion
    }
}
