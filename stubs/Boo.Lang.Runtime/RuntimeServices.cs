// Stand-in for the Boo.Lang.Runtime library that UnityScript-compiled scripts call: the late-bound
// operations of dynamically typed code (setting a member by name, operators and equality on values
// whose types are known only at run time, truth tests, unboxing, joining strings with values).
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Writes the field or property <paramref name="name"/> of <paramref name="target"/>,
        /// converting numbers to the member's type. Returns the value written.</summary>
        public static object SetProperty(object target, string name, object value)
        {
            if (target == null) throw new NullReferenceException();
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, MemberFlags);
                if (field != null)
                {
                    value = Coerce(value, field.FieldType);
                    field.SetValue(target, value);
                    return value;
                }
                PropertyInfo property = t.GetProperty(name, MemberFlags);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    value = Coerce(value, property.PropertyType);
                    property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return value;
                }
            }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        /// <summary>Applies the operator <paramref name="opName"/> (e.g. "op_Addition", "op_LessThan") to two values.
        /// Numbers of mixed types are worked out as doubles; arithmetic gives an int when both are integers,
        /// a double when either is a double, otherwise a float. Comparisons give a bool.</summary>
        public static object InvokeBinaryOperator(string opName, object lhs, object rhs)
        {
            if (opName == "op_Addition" && (lhs is string || rhs is string))
                return string.Concat(lhs, rhs);
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture);
                double b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
                switch (opName)
                {
                    case "op_LessThan": return a < b;
                    case "op_LessThanOrEqual": return a <= b;
                    case "op_GreaterThan": return a > b;
                    case "op_GreaterThanOrEqual": return a >= b;
                    case "op_Equality": return a == b;
                    case "op_Inequality": return a != b;
                    case "op_Addition": return Narrow(a + b, lhs, rhs);
                    case "op_Subtraction": return Narrow(a - b, lhs, rhs);
                    case "op_Multiply": return Narrow(a * b, lhs, rhs);
                    case "op_Division": return Narrow(a / b, lhs, rhs);
                    case "op_Modulus": return Narrow(a % b, lhs, rhs);
                }
            }
            // Otherwise an operator the operands' types declare (e.g. Vector3 - Vector3).
            foreach (object operand in new[] { lhs, rhs })
            {
                if (operand == null) continue;
                foreach (MethodInfo m in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == opName && ps.Length == 2 && Accepts(ps[0].ParameterType, lhs) && Accepts(ps[1].ParameterType, rhs))
                        return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new[] { lhs, rhs }, null);
                }
            }
            throw new InvalidOperationException(opName + " is not defined for " + TypeName(lhs) + " and " + TypeName(rhs));
        }

        /// <summary>Late-bound ==: both null is true, numbers compare by value, UnityEngine objects
        /// use their own == (a destroyed one equals null), anything else uses object.Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null && rhs == null) return true;
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            if ((lhs is UnityEngine.Object || rhs is UnityEngine.Object) && (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
                return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
            return object.Equals(lhs, rhs);
        }

        /// <summary>Truth of a value: null is false, a bool is itself, a number is true when not zero,
        /// a UnityEngine object is true while it is not destroyed, anything else is true.</summary>
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            if (value is UnityEngine.Object unityObject) return unityObject;
            return true;
        }

        /// <summary>Any boxed number as a float.</summary>
        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        /// <summary>String + value: the two joined as text.</summary>
        public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
        public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }
        public static string op_Addition(object lhs, string rhs) { return string.Concat(lhs, rhs); }

        // Shared with UnityScript.Lang.UnityRuntimeServices.

        internal static bool IsNumber(object value)
        {
            if (!(value is IConvertible c)) return false;
            TypeCode code = c.GetTypeCode();
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        /// <summary>True when <paramref name="value"/> can be passed as <paramref name="type"/> without conversion.</summary>
        internal static bool Accepts(Type type, object value)
        {
            return value == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(value);
        }

        /// <summary>The value as <paramref name="type"/>: unchanged when it already fits, otherwise converted
        /// (numbers and other IConvertible values via Convert.ChangeType).</summary>
        internal static object Coerce(object value, Type type)
        {
            if (Accepts(type, value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot convert " + TypeName(value) + " to " + type.FullName);
        }

        static object Narrow(double result, object lhs, object rhs)
        {
            if (lhs is double || rhs is double || lhs is decimal || rhs is decimal) return result;
            if (lhs is float || rhs is float) return (float)result;
            return (int)result;
        }

        static string TypeName(object value) { return value == null ? "null" : value.GetType().FullName; }
    }
}
