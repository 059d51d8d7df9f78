// Stand-in for Unity's UnityEngine.Events (headless player): UnityEvent with runtime listeners, the persistent calls
// that a scene file holds (a target object and its method, remapped into a clone), and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [Serializable] class PersistentCall { public Object target; public string methodName; }

        List<UnityAction> listeners = new List<UnityAction>();
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                try { call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(call.target, null); }
                catch (Exception e) { Debug.LogException(e.InnerException ?? e); }
            }
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
