// Stand-in for Unity's UnityEngine.Events (headless player): UnityEvent with the persistent calls that a scene file
// holds (a target object and its method, remapped into a clone).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [Serializable] class PersistentCall { public Object target; public string methodName; }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                try { call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(call.target, null); }
                catch (Exception e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }
}
