// Stand-in for the UnityScript/Boo runtime helpers that the game's scripts compiled from UnityScript call: written from the game's calls, not Boo's code.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static bool IsNumber(object o) { if (o == null || o is Enum) return false; TypeCode c = Convert.GetTypeCode(o); return c >= TypeCode.Char && c <= TypeCode.Decimal; }
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if ((toType.IsPrimitive || toType == typeof(decimal) || toType == typeof(string)) && value is IConvertible) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			if (toType.IsEnum && IsNumber(value)) return Enum.ToObject(toType, value);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
		public static bool ToBool(object o)
		{
			if (o == null) return false;
			if (o is bool) return (bool)o;
			if (o is string) return ((string)o).Length > 0;
			if (IsNumber(o)) return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
			return true;
		}
		public static int UnboxInt32(object o) { return o is int ? (int)o : Convert.ToInt32(o, CultureInfo.InvariantCulture); }
		public static float UnboxSingle(object o) { return o is float ? (float)o : Convert.ToSingle(o, CultureInfo.InvariantCulture); }
		public static bool EqualityOperator(object a, object b)
		{
			if (a == b) return true;
			if (a == null || b == null) return false;
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
			return a.Equals(b);
		}
	}
}

namespace UnityScript.Lang
{
	// UnityScript's dynamic Array: a list that grows when written past its end.
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(IEnumerable items) { foreach (object o in items) InnerList.Add(o); }
		public static implicit operator Array(System.Array a) { return a == null ? null : new Array(a); }
		protected override void OnValidate(object value) { }	// holds nulls, as UnityScript's does
		public object this[int index]
		{
			get { return InnerList[index]; }
			set { while (InnerList.Count <= index) InnerList.Add(null); InnerList[index] = value; }
		}
		public int length { get { return InnerList.Count; } }
		public void Add(object o) { InnerList.Add(o); }
		public System.Array ToBuiltin(Type type) { return InnerList.ToArray(type); }
	}

	public static class UnityRuntimeServices
	{
		// Walks a list by index so that Update can write the loop variable back.
		class ListEnumerator : IEnumerator
		{
			readonly IList list; int i = -1;
			public ListEnumerator(IList l) { list = l; }
			public object Current { get { return list[i]; } }
			public bool MoveNext() { return ++i < list.Count; }
			public void Reset() { i = -1; }
			public void Update(object v) { if (!Equals(list[i], v)) list[i] = v; }
		}
		public static IEnumerator GetEnumerator(object o)
		{
			if (o == null) return new object[0].GetEnumerator();
			if (o is IList) return new ListEnumerator((IList)o);
			if (o is IEnumerable) return ((IEnumerable)o).GetEnumerator();
			if (o is IEnumerator) return (IEnumerator)o;
			return new object[] { o }.GetEnumerator();
		}
		public static void Update(IEnumerator e, object newValue) { ListEnumerator le = e as ListEnumerator; if (le != null) le.Update(newValue); }
		public static Type GetTypeOf(object o) { return o == null ? null : o.GetType(); }
	}
}
