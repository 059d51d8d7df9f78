using UnityEngine;
using System.Collections.Generic;

namespace ButtonsHighlightSystem {
    public class WindowComponent : MonoBehaviour {

        public WindowType windowType = WindowType.MAIN;

        public ButtonComponent defaultButton; // selected when the window is activated
        public ButtonComponent currentButton = null;

        [HideInInspector]
        public List<ButtonComponent> buttons = new List<ButtonComponent>();

        #region monobehaviours
        void Awake() {
            Register();
        }

        void Start() {
            Register(); // the manager may have been created after this window
        }

        void OnDestroy() {
            if (ButtonsHighlightManager.Instance != null) {
                ButtonsHighlightManager.Instance.UnregisterWindowComponent(this);
            }
        }
        #endregion

        public void Activate() {
            if (currentButton == null) {
                currentButton = defaultButton;
            }
        }

        public void CollectButtonsInWindow(bool includeInactive) {
            buttons.Clear();
            ButtonComponent[] found = GetComponentsInChildren<ButtonComponent>(includeInactive);
            for (int i = 0; i < found.Length; i++) {
                // buttons of a window nested inside this one belong to that window
                if (found[i].GetComponentInParent<WindowComponent>(includeInactive) != this) {
                    continue;
                }
                found[i].windowComponentReference = this;
                buttons.Add(found[i]);
            }
        }

        public void MakeButtonsConnections() {
            if (buttons.Count == 0) {
                return;
            }

            // reading ButtonBounds also caches each button's own bounds, which its search measures from
            Bounds[] bounds = new Bounds[buttons.Count];
            Bounds windowBounds = buttons[0].ButtonBounds;
            for (int i = 0; i < buttons.Count; i++) {
                bounds[i] = buttons[i].ButtonBounds;
                windowBounds.Encapsulate(bounds[i]);
            }

            for (int i = 0; i < buttons.Count; i++) {
                InitAreas(i, bounds, windowBounds);
            }

            for (int i = 0; i < buttons.Count; i++) {
                buttons[i].AddButton(buttons[i].FindNearestInDirection(MenuDirection.UP), MenuDirection.UP);
                buttons[i].AddButton(buttons[i].FindNearestInDirection(MenuDirection.DOWN), MenuDirection.DOWN);
                buttons[i].AddButton(buttons[i].FindNearestInDirection(MenuDirection.LEFT), MenuDirection.LEFT);
                buttons[i].AddButton(buttons[i].FindNearestInDirection(MenuDirection.RIGHT), MenuDirection.RIGHT);
            }
        }

        public void ClearButtonsConnections() {
            for (int i = 0; i < buttons.Count; i++) {
                if (buttons[i] != null) {
                    buttons[i].ClearButton();
                }
            }
        }

        public ButtonComponent MoveSelection(MenuDirection dir) {
            if (currentButton == null) {
                currentButton = defaultButton;
            }
            if (currentButton == null) {
                return null;
            }
            ButtonComponent next = currentButton.GetButtonFromDirection(dir);
            if (next != null) {
                currentButton = next;
            }
            return next;
        }

        #region helper methods
        void Register() {
            if (ButtonsHighlightManager.Instance != null) {
                ButtonsHighlightManager.Instance.RegisterWindowComponent(this);
            }
        }

        // the 3x3 areas around a button inside the window's bounds: 0 top-left ... 4 the button ... 8 bottom-right
        void InitAreas(int index, Bounds[] bounds, Bounds windowBounds) {
            ButtonComponent button = buttons[index];
            Bounds own = bounds[index];
            float[] xs = { windowBounds.min.x, own.min.x, own.max.x, windowBounds.max.x };
            float[] ys = { windowBounds.max.y, own.max.y, own.min.y, windowBounds.min.y };

            button.areasAroundButton.Clear();
            for (int row = 0; row < 3; row++) {
                for (int column = 0; column < 3; column++) {
                    Bounds area = new Bounds();
                    area.SetMinMax(new Vector3(xs[column], ys[row + 1], own.min.z),
                                   new Vector3(xs[column + 1], ys[row], own.max.z));

                    List<ButtonComponent> inArea = new List<ButtonComponent>();
                    for (int i = 0; i < buttons.Count; i++) {
                        if (i != index && IsInArea(bounds[i], area)) {
                            inArea.Add(buttons[i]);
                        }
                    }

                    ButtonComponent.AreaHelper helper = new ButtonComponent.AreaHelper();
                    helper.InitArea(area, inArea);
                    button.areasAroundButton.Add(helper);
                }
            }
        }

        // a button counts when at least k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED percent of it lies in the area
        static bool IsInArea(Bounds button, Bounds area) {
            float width = Mathf.Min(button.max.x, area.max.x) - Mathf.Max(button.min.x, area.min.x);
            float height = Mathf.Min(button.max.y, area.max.y) - Mathf.Max(button.min.y, area.min.y);
            if (width <= 0f || height <= 0f) {
                return false;
            }
            float buttonArea = button.size.x * button.size.y;
            return width * height * 100f >= buttonArea * ButtonsHighlightManager.k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED;
        }
        #endregion
    }
}
