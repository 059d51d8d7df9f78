using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    // Observers register a component for a notification name; a post calls the method of that name on each
    // observer, as SendMessage would: any visibility, no parameter or one receiving the notification's data,
    // an IEnumerator result started as a coroutine on the observer.
    public class NotificationCentre : SingletonAuto<NotificationCentre>
    {
        private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

        public void AddObserver(Component observer, string name)
        {
            List<Component> list;
            if (!observers.TryGetValue(name, out list))
            {
                list = new List<Component>();
                observers[name] = list;
            }
            if (!list.Contains(observer))
                list.Add(observer);
        }

        public void PostNotification(Component sender, string name)
        {
            PostNotification(new Notification(sender, name));
        }

        public void PostNotification(Notification notification)
        {
            List<Component> list;
            if (!observers.TryGetValue(notification.Name, out list))
                return;

            list.RemoveAll(o => o == null);
            foreach (Component observer in list.ToArray())
            {
                if (observer == null)
                    continue;
                Deliver(observer, notification);
            }
        }

        private void Deliver(Component observer, Notification notification)
        {
            MethodInfo method;
            object[] args;
            if (!FindHandler(observer.GetType(), notification.Name, notification.Data, out method, out args))
                return;

            object result;
            try
            {
                result = method.Invoke(observer, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }

            IEnumerator routine = result as IEnumerator;
            MonoBehaviour behaviour = observer as MonoBehaviour;
            if (routine != null && behaviour != null)
                behaviour.StartCoroutine(routine);
        }

        // A one-parameter method that takes the data first, then one without parameters,
        // then a one-parameter method whose parameter is optional (called with its default).
        private static bool FindHandler(Type type, string name, object data, out MethodInfo method, out object[] args)
        {
            MethodInfo noParam = null;
            MethodInfo optional = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(MethodFlags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (noParam == null) noParam = m;
                    }
                    else if (ps.Length == 1)
                    {
                        Type pt = ps[0].ParameterType;
                        if (data != null ? pt.IsInstanceOfType(data) : !pt.IsValueType)
                        {
                            method = m;
                            args = new object[] { data };
                            return true;
                        }
                        if (ps[0].IsOptional && optional == null)
                            optional = m;
                    }
                }
            }

            if (noParam != null)
            {
                method = noParam;
                args = null;
                return true;
            }
            if (optional != null)
            {
                method = optional;
                args = new object[] { optional.GetParameters()[0].DefaultValue };
                return true;
            }
            method = null;
            args = null;
            return false;
        }
    }
}
