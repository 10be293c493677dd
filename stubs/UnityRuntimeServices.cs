// Stand-in for UnityScript.Lang, the UnityScript runtime: a small working replacement written
// from its callers, with reflection doing the work.
using System;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object GetProperty (object target, string name)
		{
			var property = target.GetType().GetProperty(name);
			return property != null ? property.GetValue(target) : target.GetType().GetField(name).GetValue(target);
		}

		public static object Invoke (object target, string name, object[] args, Type scriptBaseType)
		{
			return target.GetType().GetMethod(name, Type.GetTypeArray(args)).Invoke(target, args);
		}

		// A value of a value type was changed on a copy, so it is written back into its member;
		// an instance of a class is shared already.
		public static void PropagateValueTypeChanges (ValueTypeChange[] changes)
		{
			foreach (MemberValueTypeChange change in changes)
			{
				if (change.value is ValueType)
				{
					RuntimeServices.SetProperty(change.target, change.member, change.value);
				}
			}
		}

		public class ValueTypeChange
		{
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public object target;
			public string member;
			public object value;

			public MemberValueTypeChange (object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}
		}
	}
}
