// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with Invoke and coroutines, the yield
// instructions, and the lookup of script messages (Awake, Start, Update ...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool wasAwoken;
        [NonSerialized] internal bool wasStarted;
        [NonSerialized] internal bool isEnabledActive;   // OnEnable sent, OnDisable not yet
        [NonSerialized] Messages messages;

        internal Messages M { get { return messages ?? (messages = Messages.For(GetType())); } }

        internal override void EnabledChanged() { Host.SyncEnabled(this); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Host.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Host.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;          // what the top routine yielded last
        internal int yieldFrame;       // frame in which it yielded
        internal double yieldTime;     // scaled time then
    }

    // The script messages of one MonoBehaviour type, found by name at any access level, inherited too.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public MethodInfo Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate;
        public MethodInfo OnTriggerEnter2D, OnTriggerExit2D, OnApplicationPause;

        internal static Messages For(Type type)
        {
            Messages m;
            if (cache.TryGetValue(type, out m)) return m;
            m = new Messages();
            m.Awake = Find(type, "Awake", null);
            m.OnEnable = Find(type, "OnEnable", null);
            m.OnDisable = Find(type, "OnDisable", null);
            m.Start = Find(type, "Start", null);
            m.FixedUpdate = Find(type, "FixedUpdate", null);
            m.Update = Find(type, "Update", null);
            m.LateUpdate = Find(type, "LateUpdate", null);
            m.OnTriggerEnter2D = Find(type, "OnTriggerEnter2D", typeof(Collider2D));
            m.OnTriggerExit2D = Find(type, "OnTriggerExit2D", typeof(Collider2D));
            m.OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
            cache[type] = m;
            return m;
        }

        static MethodInfo Find(Type type, string name, Type arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsAbstract) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) return mi;
                }
            }
            return null;
        }

        // For Invoke and SendMessage: a method without parameters, or with one when an argument is given
        // (either form is taken when the other is missing, except that Invoke wants none).
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsAbstract) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && none == null) none = mi;
                    if (n == 1 && one == null) one = mi;
                }
            }
            return withArgument ? (one ?? none) : (none ?? one);
        }
    }
}
