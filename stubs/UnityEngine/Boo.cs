// Stand-in for the Boo runtime's late binding (Boo.Lang.Runtime.RuntimeServices) that the decompiled UnityScript calls,
// written for this project: dispatch by reflection on the run-time type, public members, numbers promoted.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

		// A System.Type target calls its static method; an instance target its instance or static method. The overload whose
		// parameters fit the arguments best (numbers convert).
		public static object Invoke(object target, string name, object[] args)
		{
			var type = target as Type;
			var flags = type is null ? Any : Any & ~BindingFlags.Instance;
			type ??= target.GetType();
			MethodInfo best = null;
			int bestScore = -1;
			foreach (var m in type.GetMethods(flags))
			{
				if (m.Name != name || m.IsGenericMethodDefinition) continue;
				var ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				int score = 0;
				for (int i = 0; i < ps.Length && score >= 0; i++) { int f = Fit(ps[i].ParameterType, args[i]); score = f < 0 ? -1 : score + f; }
				if (score > bestScore) { best = m; bestScore = score; }
			}
			if (best is null) throw new MissingMethodException(type.FullName, name);
			var bps = best.GetParameters();
			var a = new object[args.Length];
			for (int i = 0; i < a.Length; i++) a[i] = Convert(args[i], bps[i].ParameterType);
			return best.Invoke(best.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, a, null);
		}

		// A property or field, public, of the run-time type (static ones when the target is a System.Type).
		public static object GetProperty(object target, string name)
		{
			var type = target as Type;
			var flags = (type is null ? Any : Any & ~BindingFlags.Instance) | BindingFlags.DeclaredOnly;
			if (type is null) type = target.GetType();
			else target = null;
			for (var t = type; t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, flags);
				if (p != null && p.GetIndexParameters().Length == 0) return p.GetMethod.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				var f = t.GetField(name, flags);
				if (f != null) return f.GetValue(target);
			}
			throw new MissingMemberException(type.FullName, name);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value is null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && IsNumber(toType)) return Convert(value, toType);
			foreach (var m in value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
				if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType) return m.Invoke(null, new[] { value });
			return value;
		}

		public static bool ToBool(object value)
		{
			if (value is null) return false;
			if (value is bool b) return b;
			if (value is UnityEngine.Object o) return o;
			if (IsNumber(value)) return System.Convert.ToDouble(value) != 0;
			return true;
		}

		public static float UnboxSingle(object value) => System.Convert.ToSingle(value);
		public static int UnboxInt32(object value) => System.Convert.ToInt32(value);

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs is null || rhs is null) return (lhs ?? rhs) is UnityEngine.Object o && o == null;
			if (IsNumber(lhs) && IsNumber(rhs)) return System.Convert.ToDouble(lhs) == System.Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		// Numbers (enums too) promoted to the wider of int/long/float/double; other operands through the type's own operator.
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (!IsNumber(lhs) || !IsNumber(rhs))
			{
				try { return Invoke(lhs.GetType(), operatorName, new[] { lhs, rhs }); }
				catch (MissingMethodException) { return Invoke(rhs.GetType(), operatorName, new[] { lhs, rhs }); }
			}
			bool dbl = lhs is double || rhs is double, flt = dbl || lhs is float || rhs is float;
			if (flt)
			{
				double x = System.Convert.ToDouble(lhs), y = System.Convert.ToDouble(rhs);
				object r = operatorName switch
				{
					"op_Addition" => x + y, "op_Subtraction" => x - y, "op_Multiply" => x * y, "op_Division" => x / y,
					_ => Compare(operatorName, x.CompareTo(y))
				};
				return r is double d && !dbl ? (float)d : r;
			}
			long a = System.Convert.ToInt64(lhs), c = System.Convert.ToInt64(rhs);
			bool lng = lhs is long || rhs is long;
			object n = operatorName switch
			{
				"op_Addition" => a + c, "op_Subtraction" => a - c, "op_Multiply" => a * c, "op_Division" => a / c,
				_ => Compare(operatorName, a.CompareTo(c))
			};
			return n is long l && !lng ? (int)l : n;
		}

		/// <summary>
		/// Numbers take only the four arithmetic operators and the four ordered comparisons in this
		/// stub; any other operator name, such as op_Modulus, throws MissingMethodException,
		/// whereas Boo's runtime also handles modulus, bitwise and shift operators on numbers.
		/// </summary>
		static object Compare(string op, int c) => op switch
		{
			"op_LessThan" => c < 0, "op_GreaterThan" => c > 0, "op_LessThanOrEqual" => c <= 0, "op_GreaterThanOrEqual" => c >= 0,
			_ => throw new MissingMethodException("number", op)
		};

		public static string op_Addition(string lhs, object rhs) => lhs + rhs;
		public static string op_Addition(string lhs, string rhs) => lhs + rhs;

		static bool IsNumber(object v) => IsNumber(v.GetType());
		static bool IsNumber(Type t) => t.IsEnum || t.IsPrimitive && t != typeof(bool) && t != typeof(char);

		static int Fit(Type p, object a)
		{
			if (a is null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null ? 1 : -1;
			if (a.GetType() == p) return 4;
			if (p.IsInstanceOfType(a)) return 3;
			return IsNumber(a) && IsNumber(p) ? 2 : -1;
		}

		static object Convert(object a, Type p)
		{
			if (a is null || p.IsInstanceOfType(a)) return a;
			if (p.IsEnum) return Enum.ToObject(p, System.Convert.ToInt64(a));
			return System.Convert.ChangeType(a, p);
		}
	}
}
