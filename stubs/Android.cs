// Stand-in for Unity's Android Java bridge (not the real JNI bridge): a Java class name is looked up
// as the C# stand-in class of the same full name, whose members are called by name. The stand-in
// Java classes follow: the Unity activity, the audio plugin and the immersive mode plugin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal object instance;
        internal Type type;

        internal AndroidJavaObject(object instance, Type type) { this.instance = instance; this.type = type; }

        public void Dispose() { }

        static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();

        protected object Invoke(string name, object[] args, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = type.GetMethods(flags).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(isStatic ? null : instance, Unwrap(args));
        }

        protected static T Wrap<T>(object value) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType())) : (T)value;

        public void Call(string name, params object[] args) => Invoke(name, args, false);
        public T Call<T>(string name, params object[] args) => Wrap<T>(Invoke(name, args, false));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(null, AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)) { }

        public T GetStatic<T>(string name)
        {
            object v = (object)type.GetField(name)?.GetValue(null) ?? type.GetProperty(name)?.GetValue(null);
            return Wrap<T>(v);
        }
        public void CallStatic(string name, params object[] args) => Invoke(name, args, true);
        public T CallStatic<T>(string name, params object[] args) => Wrap<T>(Invoke(name, args, true));
    }
}

namespace com.unity3d.player
{
    /// <summary>Stand-in for the Unity activity class: only the running activity.</summary>
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();
    }
}

namespace com.faddensoft.androidaudiobypass
{
    /// <summary>Stand-in for the audio plugin: registers sound files and prints what it plays.</summary>
    public class AudioBypass
    {
        static int nextId = 1;
        readonly Dictionary<int, string> files = new Dictionary<int, string>();
        int nextStream = 1;

        public static AudioBypass createInstance(object activity) => new AudioBypass();

        public int register(string file)
        {
            files[nextId] = file;
            return nextId++;
        }

        public int play(int id, float left, float right, int priority, int loop, float rate)
        {
            if (!files.TryGetValue(id, out string file)) return -1;
            Console.WriteLine("AudioBypass: played " + file);
            return nextStream++;
        }

        public void destroy() => files.Clear();
    }
}

namespace es.belsadex
{
    /// <summary>Stand-in for the immersive mode plugin: says that full screen is on.</summary>
    public class ImmersiveMode
    {
        public static void activateImmersiveMode(object activity) => Console.WriteLine("ImmersiveMode: immersive full screen on");
    }
}
