using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRA.BusinessCore.Extensions
{
	public static class LinqExtensions
	{
		/// <summary>
		/// Produces the set difference of two sequences by using the specified <typeparamref name="TSource"/> to compare values.
		/// </summary>
		/// <typeparam name="TSource">The type of the elements of the input sequences.</typeparam>
		/// <param name="first">An <see cref="IEnumerable{TSource}"/> whose elements that are not also in <paramref name="second"/> will be returned.</param>
		/// <param name="second">An <see cref="IEnumerable{TSource}"/> whose elements that also occur in the first sequence will cause those elements to be removed from the returned sequence.</param>
		/// <param name="comparer">A <see cref="Func{TSource, TSource, bool}"/> that determines if elements should be included in the return set.</param>
		/// <returns>An <see cref="IEnumerable{TSource}"/> that contains the set difference of the two sequences.</returns>
		public static IEnumerable<TSource> Except<TSource>(
			this IEnumerable<TSource> first,
			IEnumerable<TSource> second,
			Func<TSource, TSource, bool> comparer)
		{
			return first.Where(x => !second.Any(y => comparer.Invoke(x, y)));
		}

		/// <summary>
		/// Produces the set intersection of two sequences by using the specified <typeparamref name="TSource"/> to compare values.
		/// </summary>
		/// <typeparam name="TSource">The type of the elements of the input sequences.</typeparam>
		/// <param name="first">An <see cref="IEnumerable{TSource}"/> whose elements that also appear in <paramref name="second"/> will be returned.</param>
		/// <param name="second">An <see cref="IEnumerable{TSource}"/> whose elements that also occur in the first sequence will cause those elements to be returned.</param>
		/// <param name="comparer">A <see cref="Func{TSource, TSource, bool}"/> that determines if elements should be included in the return set.</param>
		/// <returns>An <see cref="IEnumerable{TSource}"/> that contains the set intersection of the two sequences.</returns>
		public static IEnumerable<TSource> Intersect<TSource>(
			this IEnumerable<TSource> first,
			IEnumerable<TSource> second,
			Func<TSource, TSource, bool> comparer)
		{
			return first.Where(x => second.Any(y => comparer.Invoke(x, y)));
		}
	}
}
