/*
 * Small enumeration helpers. LazyEach runs the action only as each item is pulled from its result,
 * while both Each overloads run it at once, the second also passing a zero-based index.
 */
namespace RSG.Promises
{
	using System;
	using System.Collections.Generic;

	public static class EnumerableExt
	{
		public static IEnumerable<T> Empty<T>()
		{
			return new T[]{};
		}

		public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn)
		{
			foreach (T item in source)
			{
				fn(item);
				yield return item;
			}
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
		{
			foreach (T item in source)
			{
				fn(item);
			}
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn)
		{
			int counter = 0;
			foreach (T item in source)
			{
				fn(item, counter);
				counter++;
			}
		}
	}
}
