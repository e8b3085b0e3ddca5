// Stands in for Unity's Android Java bridge: each Java class is served by the C# stand-in class of the
// same full name in this assembly, reached by reflection; an unknown class or member throws.
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal Type type;
        internal object instance;

        internal AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args) => (T)Invoke(instance, methodName, args);

        internal object Invoke(object target, string name, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Overloads are told apart only by argument count, and the first public match wins;
            // Unity's Java bridge also matches on argument types.
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                ?? throw new Exception($"java.lang.NoSuchMethodError: {type.FullName}.{name}");
            return Wrap(method.Invoke(target, args));
        }

        internal static object Wrap(object v) =>
            v is null || v is string || v.GetType().IsPrimitive ? v : new AndroidJavaObject { type = v.GetType(), instance = v };

        /// <summary>
        /// This does nothing here; in Unity, Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) =>
            type = typeof(AndroidJavaObject).Assembly.GetType(className) ?? throw new Exception($"java.lang.ClassNotFoundException: {className}");

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            var field = type.GetField(fieldName, flags);
            var value = field != null ? field.GetValue(null)
                : (type.GetProperty(fieldName, flags) ?? throw new Exception($"java.lang.NoSuchFieldError: {type.FullName}.{fieldName}")).GetValue(null);
            return (T)Wrap(value);
        }

        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(null, methodName, args);
    }
}
