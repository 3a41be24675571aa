// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable). There is no Java here: a Java class name is looked up in a registry of C# stand-in
// classes (those marked [JavaClass("...")] in stubs/Android, or registered with RegisterStandIn), and a Java
// method or field is reached by name on the stand-in by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks a C# class as the stand-in for the Java class of the given name.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string javaClassName)
        {
            JavaClassName = javaClassName;
        }

        public string JavaClassName { get; private set; }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags StaticMembers = BindingFlags.Public | BindingFlags.Static;
        private const BindingFlags InstanceMembers = BindingFlags.Public | BindingFlags.Instance;
        private static Dictionary<string, Type> registry;

        internal readonly Type standInType;
        internal readonly string javaClassName;
        internal object instance;

        /// <summary>Creates an instance of the Java class: its stand-in's constructor taking the arguments.</summary>
        public AndroidJavaObject(string className, params object[] args) : this(Marker.Construct, className, args)
        {
        }

        /// <summary>Tells the non-public constructors apart from the public one, which takes any arguments.</summary>
        internal enum Marker
        {
            Construct,
            ClassOnly
        }

        internal AndroidJavaObject(Marker marker, string className, object[] args)
        {
            bool construct = marker == Marker.Construct;
            javaClassName = className;
            standInType = Lookup(className);
            if (construct) instance = Construct(standInType, className, args ?? new object[0]);
        }

        /// <summary>Wraps a stand-in object handed back from a call.</summary>
        internal AndroidJavaObject(Marker marker, object wrapped)
        {
            instance = wrapped;
            standInType = wrapped.GetType();
            JavaClassAttribute a = standInType.GetCustomAttributes(typeof(JavaClassAttribute), false).Cast<JavaClassAttribute>().FirstOrDefault();
            javaClassName = a != null ? a.JavaClassName : standInType.FullName;
        }

        /// <summary>Registers (or replaces) the C# stand-in class for a Java class name.</summary>
        public static void RegisterStandIn(string javaClassName, Type standInType)
        {
            lock (typeof(AndroidJavaObject))
            {
                Registry[javaClassName] = standInType;
            }
        }

        /// <summary>The stand-in object behind this Java object (null for a class).</summary>
        public object StandIn
        {
            get { return instance; }
        }

        private static Dictionary<string, Type> Registry
        {
            get
            {
                if (registry != null) return registry;
                registry = new Dictionary<string, Type>();
                foreach (Type t in typeof(AndroidJavaObject).Assembly.GetTypes())
                {
                    foreach (JavaClassAttribute a in t.GetCustomAttributes(typeof(JavaClassAttribute), false))
                    {
                        registry[a.JavaClassName] = t;
                    }
                }
                return registry;
            }
        }

        private static Type Lookup(string className)
        {
            Type t;
            lock (typeof(AndroidJavaObject))
            {
                if (className != null && Registry.TryGetValue(className.Replace('/', '.'), out t)) return t;
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private static object Construct(Type type, string className, object[] args)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                object[] converted;
                if (TryConvertArguments(c.GetParameters(), args, out converted)) return c.Invoke(converted);
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor with " + args.Length + " arguments in class " + className);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, false, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return ConvertResult<ReturnType>(Invoke(methodName, false, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, true, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return ConvertResult<ReturnType>(Invoke(methodName, true, args));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return ConvertResult<FieldType>(GetField(fieldName, false));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            SetField(fieldName, false, val);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return ConvertResult<FieldType>(GetField(fieldName, true));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            SetField(fieldName, true, val);
        }

        public IntPtr GetRawObject()
        {
            // Always zero in this stub, because no Java object exists; Unity returns the object's
            // JNI reference here.
            return IntPtr.Zero;
        }

        public IntPtr GetRawClass()
        {
            // Also always zero in this stub, where Unity returns the JNI reference of the object's
            // Java class.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Does nothing in this stub; in Unity, Dispose frees the JNI global reference that the
        /// object holds.
        /// </summary>
        public void Dispose()
        {
        }

        private object Invoke(string methodName, bool isStatic, object[] args)
        {
            args = args ?? new object[0];
            if (!isStatic && instance == null) throw new AndroidJavaException("java.lang.NullPointerException: " + methodName + " called on a class");
            foreach (MethodInfo m in standInType.GetMethods(isStatic ? StaticMembers : InstanceMembers).Where(x => x.Name == methodName))
            {
                object[] converted;
                if (!TryConvertArguments(m.GetParameters(), args, out converted)) continue;
                try
                {
                    return m.Invoke(isStatic ? null : instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + methodName + "' and " + args.Length + " arguments in class " + javaClassName);
        }

        private object GetField(string fieldName, bool isStatic)
        {
            BindingFlags flags = isStatic ? StaticMembers : InstanceMembers;
            object target = isStatic ? null : instance;
            FieldInfo f = standInType.GetField(fieldName, flags);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = standInType.GetProperty(fieldName, flags);
            if (p != null) return p.GetValue(target);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + javaClassName);
        }

        private void SetField(string fieldName, bool isStatic, object value)
        {
            BindingFlags flags = isStatic ? StaticMembers : InstanceMembers;
            object target = isStatic ? null : instance;
            object raw = value is AndroidJavaObject ajo ? ajo.instance : value;
            FieldInfo f = standInType.GetField(fieldName, flags);
            if (f != null)
            {
                f.SetValue(target, raw);
                return;
            }
            PropertyInfo p = standInType.GetProperty(fieldName, flags);
            if (p != null && p.CanWrite)
            {
                p.SetValue(target, raw);
                return;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + javaClassName);
        }

        /// <summary>Matches call arguments to a stand-in's parameters: wrapped Java objects are unwrapped, numbers widened.</summary>
        private static bool TryConvertArguments(ParameterInfo[] parameters, object[] args, out object[] converted)
        {
            converted = null;
            if (parameters.Length != args.Length) return false;
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type pt = parameters[i].ParameterType;
                object a = args[i];
                if (a is AndroidJavaObject ajo && !pt.IsInstanceOfType(a)) a = ajo.instance;
                if (a == null)
                {
                    if (pt.IsValueType) return false;
                    result[i] = null;
                    continue;
                }
                if (pt.IsInstanceOfType(a))
                {
                    result[i] = a;
                    continue;
                }
                if (pt.IsPrimitive && a.GetType().IsPrimitive)
                {
                    try
                    {
                        result[i] = Convert.ChangeType(a, pt);
                        continue;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return false;
            }
            converted = result;
            return true;
        }

        private static T ConvertResult<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject) || typeof(T) == typeof(AndroidJavaClass))
            {
                return (T)(object)new AndroidJavaObject(Marker.ClassOnly, value);
            }
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    /// <summary>A Java class: its static methods and fields.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Marker.ClassOnly, className, null)
        {
        }
    }

    /// <summary>A C# object handed to Java as an implementation of a Java interface; Java calls its methods by name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            javaInterfaceName = javaInterface;
        }

        /// <summary>Called by the Java side (here: a stand-in) to run the proxy's method of that name.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("No such proxy method: " + javaInterfaceName + "." + methodName);
            object result = m.Invoke(this, args);
            return result == null ? null : result as AndroidJavaObject ?? new AndroidJavaObject(AndroidJavaObject.Marker.ClassOnly, result);
        }

        public virtual bool equals(AndroidJavaObject obj)
        {
            return obj != null && ReferenceEquals(obj.instance, this);
        }

        public virtual int hashCode()
        {
            return GetHashCode();
        }

        public virtual string toString()
        {
            return ToString() + " <c# proxy java object>";
        }
    }
}
