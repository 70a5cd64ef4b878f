/*
 * Presents a non-generic IEnumerable or a single IEnumerator as IEnumerable<T>, handing out
 * TypedEnumerator<T> wrappers that convert each item to T as it is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
	public class TypedEnumerable<T> : IEnumerable<T>
	{
		private IEnumerator iterator;

		private IEnumerable enumerable;

		public TypedEnumerable(IEnumerable enumerable)
		{
			this.enumerable = enumerable;
			iterator = enumerable.GetEnumerator();
		}

		public TypedEnumerable(IEnumerator iterator)
		{
			this.iterator = iterator;
		}

		public IEnumerator IEnumerable_GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return IEnumerable_GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator()
		{
			// When built from an enumerable, each call gets a fresh enumerator; when built from an
			// iterator, every call shares that one iterator, so later loops continue from where
			// earlier ones stopped.
			return new TypedEnumerator<T>(enumerable != null ? enumerable.GetEnumerator() : iterator);
		}
	}
}
