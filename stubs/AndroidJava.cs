// Stand-in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass) and the bits of the Java
// runtime it hands back (java.util.ArrayList, java.lang.Integer, UnityPlayer.UnitySendMessage).
// A Java class name resolves to the C# class of the same full name in this stubs assembly; methods
// are found by name and argument count and called by reflection. An unknown Java class, method or
// field throws, as it would on a device without it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly Type _class;
        readonly object _object;
        GCHandle _handle;

        public AndroidJavaObject(string className, params object[] args)
        {
            _class = FindClass(className);
            _object = Activator.CreateInstance(_class, args);
        }

        private protected AndroidJavaObject(Type javaClass) { _class = javaClass; }

        AndroidJavaObject(object javaObject, Type javaClass)
        {
            _object = javaObject;
            _class = javaClass;
        }

        private protected static Type FindClass(string className)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'));
            if (type == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return type;
        }

        public void Call(string methodName, params object[] args) { Invoke(_object, methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(_object, methodName, args)); }

        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(null, methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = _class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Convert<T>(field.GetValue(null));
        }

        /// <summary>The JNI reference: zero when no Java object stands behind this wrapper.</summary>
        public IntPtr GetRawObject()
        {
            if (_object == null)
            {
                return IntPtr.Zero;
            }
            if (!_handle.IsAllocated)
            {
                _handle = GCHandle.Alloc(_object);
            }
            return GCHandle.ToIntPtr(_handle);
        }

        public void Dispose()
        {
            if (_handle.IsAllocated)
            {
                _handle.Free();
            }
        }

        object Invoke(object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo method = _class.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + _class.FullName + "." + methodName);
            }
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className)) { }
    }
}

namespace java.util
{
    public class ArrayList
    {
        readonly List<object> _items;

        public ArrayList(IEnumerable<object> items) { _items = items.ToList(); }

        public int size() { return _items.Count; }

        public object get(int index) { return _items[index]; }
    }
}

namespace java.lang
{
    public class Integer
    {
        readonly int _value;

        public Integer(int value) { _value = value; }

        public int intValue() { return _value; }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>Hands a message from the Java side to the named object of the scene.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.GameObject target = UnityEngine.GameObject.Find(gameObjectName);
            if (target == null)
            {
                UnityEngine.Debug.LogWarning("UnitySendMessage: no object " + gameObjectName + " for " + methodName);
                return;
            }
            target.SendMessage(methodName, message);
        }
    }
}
