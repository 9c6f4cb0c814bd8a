// Stand-in for the UnityScript runtime (UnityScript.Lang: Array, Extensions, UnityRuntimeServices) that the
// decompiled scripts call, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public int length => items.Count;
		public object this[int index] => items[index];

		public void Push(object value) => items.Add(value);

		public object Pop()
		{
			var v = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return v;
		}

		public void Clear() => items.Clear();
		public void RemoveAt(int index) => items.RemoveAt(index);
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}

	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name) => RuntimeServices.GetProperty(target, name);
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) => RuntimeServices.Invoke(target, name, args);
	}
}
