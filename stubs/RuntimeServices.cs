// Stand-in for Boo.Lang.Runtime, the runtime of UnityScript's compiled code: a small working
// replacement written from its callers, with reflection doing the work.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static void SetProperty (object target, string name, object value)
		{
			var property = target.GetType().GetProperty(name);
			if (property != null)
			{
				property.SetValue(target, value);
			}
			else
			{
				target.GetType().GetField(name).SetValue(target, value);
			}
		}

		// UnityScript's ==: numbers are equal by value, whatever their types.
		public static bool EqualityOperator (object lhs, object rhs)
		{
			if (isNumber(lhs) && isNumber(rhs))
			{
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			}
			return Equals(lhs, rhs);
		}

		// Truth as a UnityScript if takes it: false, null, 0 and "" are false.
		public static bool ToBool (object value)
		{
			if (value is bool)
			{
				return (bool) value;
			}
			if (isNumber(value))
			{
				return Convert.ToDouble(value) != 0;
			}
			return value != null && !"".Equals(value);
		}

		static bool isNumber (object value)
		{
			TypeCode code = Type.GetTypeCode(value?.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
