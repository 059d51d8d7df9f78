/*
 * Describes one navigable button: it raises press and pointer events, computes world-space bounds
 * from a custom delegate or from its colliders, renderers or RectTransforms, and answers which
 * button to move to in a direction. Two lookups exist: GetButtonFromDirection follows explicit
 * per-direction links in buttonsAround and chains through inactive buttons, while
 * FindNearestInDirection picks the closest button from the buttons listed in areasAroundButton.
 * Bounds and the active flag are recomputed on every read of ButtonBounds and IsButtonActive, and
 * FindNearestInArea also reads the cached bounds directly. Custom bounds and active-state
 * delegates, once assigned, replace the built-in rules and are called with their stored
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ButtonsHighlightSystem {
    [System.Serializable]
    public class ButtonComponent : MonoBehaviour {
        #region delegates
        /// <summary>
        /// Raised only through the Trigger methods below, and each event is invoked only when it
        /// has at least one subscriber.
        /// </summary>
        public event System.Action OnButtonUpdate;
        public event System.Action OnButtonDown;
        public event System.Action OnButtonUp;

        public event System.Action OnPointerEnter;
        public event System.Action OnPointerExit;
        #endregion

        [HideInInspector]
        public WindowComponent windowComponentReference;

        /// <summary>
        /// When set, this replaces the whole built-in collider, renderer and RectTransform search
        /// in CalculateButtonBounds, and the stored parameters are passed to it on each
        /// ButtonBounds read.
        /// </summary>
        private BoundsCalculationMethod customBoundsCalculationMethod = null;
        private object[] customBoundsCalculationMethodParameters = null;

        /// <summary>
        /// When set, its result replaces gameObject.activeInHierarchy as the active test, and the
        /// stored parameters are passed to it on each IsButtonActive read.
        /// </summary>
        private CustomIsButtonActiveMethod customIsButtonActiveMethod = null;
        private object[] customIsButtonActiveMethodParameters = null;

        [Tooltip("Double of this vector will be added to final bounds size")]
        public Vector3 _boundsSizeModifier = Vector3.zero; //doble of this vector will be added to ButtonBounds.Size

        [Tooltip("This vector will be added to final bounds center")]
        [SerializeField]
        private Vector3 _boundsCenterOffset = Vector3.zero;

        /// <summary>
        /// Caches written by CalculateButtonBounds and CheckButtonActiveState; FindNearestInArea
        /// reads _buttonBounds directly, so it sees whatever the last calculation produced.
        /// </summary>
        private Bounds _buttonBounds;
        private bool _isButtonActive;

        /// <summary>
        /// Recomputes the bounds on every read, so repeated reads repeat the component search; the
        /// stored parameters matter only on the custom path, since CalculateButtonBounds ignores
        /// its arguments otherwise.
        /// </summary>
        public Bounds ButtonBounds {
            get {
                if (customBoundsCalculationMethod != null) {
                    CalculateButtonBounds(customBoundsCalculationMethodParameters);
                } else {
                    CalculateButtonBounds();
                }
                return _buttonBounds;
            }
        }

        /// <summary>
        /// Like ButtonBounds, this re-evaluates the state on every read instead of returning a
        /// stale flag.
        /// </summary>
        public bool IsButtonActive {
            get {
                if (customIsButtonActiveMethod != null) {
                    CheckButtonActiveState(customIsButtonActiveMethodParameters);
                } else {
                    CheckButtonActiveState();
                }
                return _isButtonActive;
            }
        }

        [HideInInspector]
        public List<AreaHelper> areasAroundButton = new List<AreaHelper>(9);
        /// <summary>
        /// Every lookup takes the first entry whose direction matches, so only one entry per
        /// direction is used; within an entry, list order is the order in which linked buttons are
        /// tried.
        /// </summary>
        public List<NavigationHelperClass> buttonsAround = new List<NavigationHelperClass>();

        #region old method to invoke
        [SerializeField]
        private MonoBehaviour monoBehaviour          = null;
        [SerializeField]
        private string methodToInvoke                = string.Empty;
        #endregion

        void Start() {
        }


        #region old method to invoke
        [System.Obsolete("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void Activate() {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            // SendMessage calls the named method on every MonoBehaviour on that component's
            // GameObject, not only on the stored component; nothing is sent unless both a target
            // and a name were set.
            if (monoBehaviour != null && !string.IsNullOrEmpty(methodToInvoke)) {
                monoBehaviour.SendMessage(methodToInvoke);
            }
        }
        #endregion

        /// <summary>
        /// Returns false, so the guards in the Trigger methods below never stop an event.
        /// </summary>
        public static bool BlockButtons() {
            return false;
        }

        public void TriggerOnButtonDown() {

            if (BlockButtons())
                return;

            if (OnButtonDown != null) {
                OnButtonDown();
            }
        }

        public void TriggerOnButtonUpdate() {

            if (BlockButtons())
                return;

            if (OnButtonUpdate != null) {
                OnButtonUpdate();
            }
        }

        public void TriggerOnButtonUp() {

            if (BlockButtons())
                return;

            if (OnButtonUp != null) {
                OnButtonUp();
            }
        }

        public void TriggerOnPointerEnter() {

            if (BlockButtons())
                return;

            if (OnPointerEnter != null)
                OnPointerEnter();
        }

        public void TriggerOnPointerExit() {

            if (BlockButtons())
                return;

            if (OnPointerExit != null) {
                OnPointerExit();
            }
        } 

        /// <summary>
        /// Links btnToInsert as a neighbour in direction dir, creating the direction's entry on
        /// first use, and returns false for a null button or one already linked there. priority is
        /// a list index, not a weight: it must lie between 0 and the current count or Insert
        /// throws, and a lower index makes GetButtonFromDirection try that button earlier; -1
        /// appends. Example: links [A, B], then AddButton(C, UP, 0) gives [C, A, B].
        /// </summary>
        public bool AddButton(ButtonComponent btnToInsert, MenuDirection dir, int priority = -1) {
            if (btnToInsert == null) {
                return false;
            }
            int index = buttonsAround.FindIndex(delegate (NavigationHelperClass obj) {
                return obj.direction == dir;
            });

            if (index == -1) {
                buttonsAround.Add(new NavigationHelperClass(dir));
                index = buttonsAround.FindIndex(delegate (NavigationHelperClass obj) {
                    return obj.direction == dir;
                });
            }

            if (!buttonsAround[index].button.Contains(btnToInsert)) {
                //****if priority parameter is defined****///
                if (priority == -1) {
                    buttonsAround[index].button.Add(btnToInsert);
                } else {
                    buttonsAround[index].button.Insert(priority, btnToInsert);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the direction has no entry or the button is not linked there;
        /// removing the last button leaves an empty entry in buttonsAround rather than deleting it.
        /// </summary>
        public bool RemoveButton(ButtonComponent btnToRemove, MenuDirection dir) {
            int index = buttonsAround.FindIndex(delegate (NavigationHelperClass obj) {
                return obj.direction == dir;
            });

            if (index == -1) {
                return false;
            }
            if (!buttonsAround[index].button.Contains(btnToRemove)) {
                return false;
            }
            buttonsAround[index].button.Remove(btnToRemove);
            return true;
        }

        /// <summary>
        /// Returns the first linked button in dir that is both active and enabled, in list order.
        /// If none qualifies, it searches depth-first from each linked button in the same
        /// direction, so inactive buttons act as bridges. Example: A links UP to B, B is inactive
        /// and links UP to C, which is active, so A's UP query returns C. Returns null when dir has
        /// no entry or the chain ends without an active button.
        /// </summary>
        public ButtonComponent GetButtonFromDirection(MenuDirection dir, HashSet<ButtonComponent> visited = null) {
            int keyIndex = buttonsAround.FindIndex(delegate(NavigationHelperClass obj) {
                return obj.direction == dir;
            });

            if (keyIndex == -1) {
                return null;
            }
            for (int i = 0; i < buttonsAround[keyIndex].button.Count; i++) {
                if (buttonsAround[keyIndex].button[i].IsButtonActive&& buttonsAround[keyIndex].button[i].enabled) {
                    return buttonsAround[keyIndex].button[i];
                }
            }

            ButtonComponent tmpButtonComponent = null;
            // the links may form a cycle: each button is searched once
            if (visited == null) {
                visited = new HashSet<ButtonComponent>();
            }
            // This button is marked only after its direct neighbours were checked, and the set is
            // shared by every recursive call, so a button reachable by two paths is still searched
            // once.
            visited.Add(this);

            for (int i = 0; i < buttonsAround[keyIndex].button.Count; i++) {
                if (visited.Contains(buttonsAround[keyIndex].button[i])) {
                    continue;
                }
                tmpButtonComponent = buttonsAround[keyIndex].button[i].GetButtonFromDirection(dir, visited);
                if (tmpButtonComponent != null) {
                    return tmpButtonComponent;
                }
            }
            return null;
        }

        #region old method to invoke
        [System.ObsoleteAttribute("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void AssignMethodToActivate(MonoBehaviour component, string method) {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            // Null or empty arguments keep the previously stored target or method name instead of
            // clearing them.
            if (component != null) {
                monoBehaviour = component;
            }
            if (!string.IsNullOrEmpty(method)) {
                methodToInvoke = method;
            }
        }
        #endregion

        /// <summary>
        /// Passing a null method restores the built-in search. customParams is kept and reused on
        /// every later ButtonBounds read, and the size modifier and centre offset are still applied
        /// to the delegate's result.
        /// </summary>
        public void AssignCustomBoundsCalculationMethod(BoundsCalculationMethod method, params object[] customParams) {
            customBoundsCalculationMethod = method;
            customBoundsCalculationMethodParameters = customParams;
        }

        /// <summary>
        /// Passing a null method restores the activeInHierarchy test; customParams is kept and
        /// reused on every later IsButtonActive read.
        /// </summary>
        public void AssignCustomIsButtonActiveMethod(CustomIsButtonActiveMethod method, params object[] customParams) {
            customIsButtonActiveMethod = method;
            customIsButtonActiveMethodParameters = customParams;
        }

        /// <summary>
        /// Takes the first non-empty area for the direction and returns the nearest button inside
        /// it, so any button in an earlier-tried area wins over a nearer one in a later area. UP
        /// tries areas 1, 0, 2; DOWN 7, 6, 8; LEFT 3, 0, 6; RIGHT 5, 2, 8. If all three areas are
        /// empty, or the direction is any other value, the result is null.
        /// </summary>
        public ButtonComponent FindNearestInDirection(MenuDirection dir, ButtonsDetectionMethod detectionMethod = ButtonsDetectionMethod.DEFAULT) {

            switch (dir) {
                case MenuDirection.UP:
                    if (areasAroundButton[1].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[1], detectionMethod);
                    }
                    if (areasAroundButton[0].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[0], detectionMethod);
                    }
                    if (areasAroundButton[2].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[2], detectionMethod);
                    }
                    return null;
                case MenuDirection.DOWN:
                    if (areasAroundButton[7].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[7], detectionMethod);
                    }
                    if (areasAroundButton[6].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[6], detectionMethod);
                    }
                    if (areasAroundButton[8].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[8], detectionMethod);
                    }
                    return null;
                case MenuDirection.LEFT:
                    if (areasAroundButton[3].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[3], detectionMethod);
                    }
                    if (areasAroundButton[0].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[0], detectionMethod);
                    }
                    if (areasAroundButton[6].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[6], detectionMethod);
                    }
                    return null;
                case MenuDirection.RIGHT:
                    if (areasAroundButton[5].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[5], detectionMethod);
                    }
                    if (areasAroundButton[2].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[2], detectionMethod);
                    }
                    if (areasAroundButton[8].buttonsInArea.Count != 0) {
                        return FindNearestInArea(areasAroundButton[8], detectionMethod);
                    }
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Empties both lists; because FindNearestInDirection indexes areasAroundButton by
        /// position, the areas must be refilled before it is called again.
        /// </summary>
        public void ClearButton() {
            areasAroundButton.Clear();
            buttonsAround.Clear();
        }

        /// <summary>
        /// Stores the result in _isButtonActive rather than returning it; customMethodParameters is
        /// passed only to the custom delegate.
        /// </summary>
        public void CheckButtonActiveState(params object[] customMethodParameters) {
            if (customIsButtonActiveMethod != null) {
                _isButtonActive = customIsButtonActiveMethod(customMethodParameters);
            } else {
                _isButtonActive = gameObject.activeInHierarchy;
            }
            
        }

        /// <summary>
        /// Tries sources in a fixed order and stops at the first that exists: custom delegate, own
        /// Collider, child Colliders, own Collider2D, child Collider2Ds, own Renderer, child
        /// Renderers, own RectTransform, child RectTransforms. If none is found, _buttonBounds
        /// keeps its previous value and no modifier or offset is added. Each branch adds twice
        /// _boundsSizeModifier to the size, widening each side by the modifier, then shifts the
        /// centre by _boundsCenterOffset. Example: size (2, 1, 0) with modifier (0.5, 0.5, 0)
        /// becomes (3, 2, 0).
        /// </summary>
        public void CalculateButtonBounds(params object[] customMethodParameters) {
            if (customBoundsCalculationMethod != null) {
                _buttonBounds = customBoundsCalculationMethod(customMethodParameters);
                _buttonBounds.size += _boundsSizeModifier * 2f;
                _buttonBounds.center += _boundsCenterOffset;
            } else {
                if (GetComponent<Collider>() != null) {
                    _buttonBounds = GetComponent<Collider>().bounds;
                    _buttonBounds.size += _boundsSizeModifier * 2f;
                    _buttonBounds.center += _boundsCenterOffset;
                } else {
                    // The box starts from the first collider's bounds and grows to enclose every
                    // collider found, giving one box around all of them.
                    Collider[] colliders = GetComponentsInChildren<Collider>();
                    if (colliders.Length > 0) {
                        _buttonBounds = colliders[0].bounds;
                        for (int i = 0; i < colliders.Length; i++) {
                            _buttonBounds.Encapsulate(colliders[i].bounds);
                        }
                        _buttonBounds.size += _boundsSizeModifier * 2f;
                        _buttonBounds.center += _boundsCenterOffset;
                    } else {
                        if (GetComponent<Collider2D>() != null) {
                            _buttonBounds = GetComponent<Collider2D>().bounds;
                            _buttonBounds.size += _boundsSizeModifier * 2f;
                            _buttonBounds.center += _boundsCenterOffset;
                        } else {
                            Collider2D[] colliders2D = GetComponentsInChildren<Collider2D>();
                            if (colliders2D.Length > 0) {
                                _buttonBounds = colliders2D[0].bounds;
                                for (int i = 0; i < colliders2D.Length; i++) {
                                    _buttonBounds.Encapsulate(colliders2D[i].bounds);
                                }
                                _buttonBounds.size += _boundsSizeModifier * 2f;
                                _buttonBounds.center += _boundsCenterOffset;
                            } else {
                                if (GetComponent<Renderer>() != null) {
                                    _buttonBounds = GetComponent<Renderer>().bounds;
                                    _buttonBounds.size += _boundsSizeModifier * 2f;
                                    _buttonBounds.center += _boundsCenterOffset;
                                } else {
                                    Renderer[] renderers = GetComponentsInChildren<Renderer>();
                                    if (renderers.Length > 0) {
                                        _buttonBounds = renderers[0].bounds;
                                        for (int i = 0; i < renderers.Length; i++) {
                                            _buttonBounds.Encapsulate(renderers[i].bounds);
                                        }
                                        _buttonBounds.size += _boundsSizeModifier * 2f;
                                        _buttonBounds.center += _boundsCenterOffset;
                                    } else {
                                        if (GetComponent<RectTransform>() != null) {
                                            // A RectTransform has no world bounds of its own, so a
                                            // box is built centred on its world position with size
                                            // sizeDelta times lossyScale and zero depth. Example:
                                            // sizeDelta (100, 40) at lossyScale 0.01 gives (1,
                                            // 0.4, 0).
                                            RectTransform rectCollier = GetComponent<RectTransform>();
                                            Vector3 center = rectCollier.position;
                                            Vector3 size = new Vector3(
                                                rectCollier.lossyScale.x * rectCollier.sizeDelta.x,
                                                rectCollier.lossyScale.y * rectCollier.sizeDelta.y,
                                                0
                                                );
                                            _buttonBounds = new Bounds(center, size);
                                            _buttonBounds.size += _boundsSizeModifier * 2f;
                                            _buttonBounds.center += _boundsCenterOffset;
                                        } else {
                                            RectTransform[] rectColliers = GetComponentsInChildren<RectTransform>();
                                            if (rectColliers.Length > 0) {
                                                // Starts as a zero-size box at the first child's
                                                // position and encapsulates one box per child, each
                                                // built as in the branch above.
                                                _buttonBounds = new Bounds(rectColliers[0].position, Vector3.zero);
                                                for (int i = 0; i < rectColliers.Length; i++) {
                                                    Vector3 center = rectColliers[i].position;
                                                    Vector3 size = new Vector3(
                                                        rectColliers[i].lossyScale.x * rectColliers[i].sizeDelta.x,
                                                        rectColliers[i].lossyScale.y * rectColliers[i].sizeDelta.y,
                                                        0
                                                        );
                                                    _buttonBounds.Encapsulate(new Bounds(center, size));
                                                }
                                                _buttonBounds.size += _boundsSizeModifier * 2f;
                                                _buttonBounds.center += _boundsCenterOffset;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region helper methods
        /// <summary>
        /// Returns the button in area whose distance to this button's cached centre is smallest.
        /// The area counts as empty when its x times y size, rounded to a whole number, is 0 or
        /// less: an area of 0.4 by 1 rounds to 0 and yields null. DEFAULT is replaced by the
        /// ButtonsHighlightManager singleton's buttonsDetecionMethod.
        /// </summary>
        private ButtonComponent FindNearestInArea(AreaHelper area, ButtonsDetectionMethod detectionMethod) {
            ButtonComponent closestButton = null;


            float areaSize = Mathf.Round(area.areaBounds.size.x*area.areaBounds.size.y);
            if(areaSize<= 0f) {
                return closestButton;
            }

            if(detectionMethod == ButtonsDetectionMethod.DEFAULT) {
                detectionMethod = UnityExtensions.UnitySingleton<ButtonsHighlightManager>.Instance.buttonsDetecionMethod;
            }

            int n = area.buttonsInArea.Count;
            float[] dist = new float[n];
            // For each button, the overlap of its bounds with the area on x and y only: the larger
            // of the minimums and the smaller of the maximums. Example: area x from 0 to 4 and
            // button x from 3 to 6 overlap from 3 to 4. Each ButtonBounds read here recomputes
            // that button's bounds.
            Utils.IntersectingArea[] intersectings = new Utils.IntersectingArea[n];
            for (int i = 0; i < n; i++) {
                Vector2 min = new Vector2(Mathf.Max(area.areaBounds.min.x, area.buttonsInArea[i].ButtonBounds.min.x),
                                          Mathf.Max(area.areaBounds.min.y, area.buttonsInArea[i].ButtonBounds.min.y));
                      

                Vector2 max = new Vector2(Mathf.Min(area.areaBounds.max.x, area.buttonsInArea[i].ButtonBounds.max.x),
                                          Mathf.Min(area.areaBounds.max.y, area.buttonsInArea[i].ButtonBounds.max.y));

                intersectings[i] = new Utils.IntersectingArea(min, max);
            }
            switch (detectionMethod) {
                // MIXED falls through to INTERSECTING_BOUNDS: distance is measured to the centre
                // of the overlap, so a large button lying mostly outside the area is judged by the
                // part inside it.
                case ButtonsDetectionMethod.MIXED:
                case ButtonsDetectionMethod.INTERSECTING_BOUNDS: {
                        for (int i = 0; i < n; i++) {
                            dist[i] = Vector3.Distance(_buttonBounds.center, intersectings[i].Center);
                        }
                        break;
                    }
                // Measures to the full centre of the other button's bounds; any other method value
                // also lands here.
                case ButtonsDetectionMethod.CENTER_OF_BOUNDS:
                default: {
                        for (int i = 0; i < n; i++) {
                            dist[i] = Vector3.Distance(_buttonBounds.center, area.buttonsInArea[i].ButtonBounds.center);
                        }
                        break;
                    }
            }
            // The only caller passes non-empty areas, so dist has at least one value. Ties go by
            // list order: the first index whose distance is approximately the minimum wins.
            float min_dist = Mathf.Min(dist);


            for (int i = 0; i < n; i++) {
                if (Mathf.Approximately(min_dist, dist[i])) {
                    closestButton = area.buttonsInArea[i];
                    break;
                }
            }

            return closestButton;
        }
        #endregion

        #region helper classes

        /// <summary>
        /// One direction and its ordered list of linked buttons; the single-argument constructor
        /// starts with an empty list.
        /// </summary>
        [System.Serializable]
        public class NavigationHelperClass {
            public MenuDirection direction;
            public List<ButtonComponent> button = new List<ButtonComponent>();
            public NavigationHelperClass(MenuDirection dir) : this(dir, new ButtonComponent[0]) { }
            public NavigationHelperClass(MenuDirection dir, ButtonComponent[] buttons) {
                direction = dir;
                // Copies the array into a new list, so later changes to the array do not affect
                // the links.
                button = new List<ButtonComponent>(buttons);
            }
        }
        /// <summary>
        /// One region beside the button and the buttons inside it; AreaCalculated becomes true once
        /// InitArea has run and never returns to false.
        /// </summary>
        [System.Serializable]
        public class AreaHelper {
            public Bounds areaBounds = new Bounds();
            public List<ButtonComponent> buttonsInArea = new List<ButtonComponent>();

            public bool AreaCalculated { get; private set; }

            public AreaHelper() { }

            public void InitArea(Bounds bounds, List<ButtonComponent> buttons) {
                areaBounds = bounds;
                // Keeps the caller's list instance rather than a copy, so later edits to that list
                // change this area's contents.
                buttonsInArea = buttons;
                AreaCalculated = true;
            }
        }
        #endregion
    }
}
