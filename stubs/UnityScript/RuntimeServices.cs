// Stand-in for Boo.Lang.Runtime.RuntimeServices (UnityScript's runtime helpers, not available here): string concatenation, coercion and truth as UnityScript does them.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + Str(rhs); }
        public static string op_Addition(object lhs, string rhs) { return Str(lhs) + rhs; }

        // The value as toType: itself when it already is one, else by a numeric conversion or a conversion operator.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType) && !toType.IsEnum)
                return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            if (toType.IsEnum && value is IConvertible) return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            foreach (Type t in new[] { toType, value.GetType() })
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType)
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m.Invoke(null, new[] { value });
                    }
            throw new InvalidCastException("Cannot coerce '" + value.GetType().FullName + "' to '" + toType.FullName + "'.");
        }

        // UnityScript truth: null, false, zero and destroyed Unity objects are false; anything else is true.
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is UnityEngine.Object o) return o;
            if (value is string s) return s.Length > 0;
            if (value is IConvertible && value.GetType().IsPrimitive) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
            return true;
        }

        static string Str(object o)
        {
            if (o == null) return "";
            return o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
        }
    }
}
