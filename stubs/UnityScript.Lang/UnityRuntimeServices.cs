// Stand-in for the UnityScript.Lang library that UnityScript-compiled scripts call: reading a member
// and calling a method by name on a value whose type is known only at run time (starting the call as a
// coroutine when it returns an IEnumerator on a MonoBehaviour, as UnityScript does), and an array's length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript
{
    // Scripts do `using UnityScript;`; this keeps the namespace in existence.
    internal static class NamespaceAnchor { }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Reads the field or property <paramref name="name"/> of <paramref name="target"/>.</summary>
        public static object GetProperty(object target, string name)
        {
            if (target == null) throw new NullReferenceException();
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, MemberFlags);
                if (field != null) return field.GetValue(target);
                PropertyInfo property = t.GetProperty(name, MemberFlags);
                if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
                    return property.GetValue(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        /// <summary>Calls the method <paramref name="name"/> of <paramref name="target"/> taking as many
        /// parameters as <paramref name="args"/> has, converting numbers to the parameter types. When it
        /// returns an IEnumerator and the target is a MonoBehaviour, it is started as a coroutine on the
        /// target and the Coroutine is returned. <paramref name="scriptBaseType"/> is not used.</summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            if (target == null) throw new NullReferenceException();
            args = args ?? new object[0];
            List<MethodInfo> candidates = new List<MethodInfo>();
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(MemberFlags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args.Length)
                        candidates.Add(m);
            // A method taking the arguments as they are wins over one needing numbers converted.
            MethodInfo method = candidates.Find(m => Fits(m, args, false)) ?? candidates.Find(m => Fits(m, args, true));
            if (method == null) throw new MissingMethodException(target.GetType().FullName, name);

            ParameterInfo[] parameters = method.GetParameters();
            object[] converted = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                converted[i] = RuntimeServices.Coerce(args[i], parameters[i].ParameterType);
            object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, converted, null);

            if (result is IEnumerator routine && target is UnityEngine.MonoBehaviour behaviour)
                return behaviour.StartCoroutine(routine);
            return result;
        }

        static bool Fits(MethodInfo method, object[] args, bool convertNumbers)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                bool numberToNumber = RuntimeServices.IsNumber(args[i]) && type.IsPrimitive && type != typeof(bool) && type != typeof(char);
                if (!RuntimeServices.Accepts(type, args[i]) && !(convertNumbers && numberToNumber))
                    return false;
            }
            return true;
        }
    }

    public static class Extensions
    {
        /// <summary>The number of elements of an array (UnityScript's <c>array.length</c>).</summary>
        public static int get_length(Array array)
        {
            return array.Length;
        }
    }
}
