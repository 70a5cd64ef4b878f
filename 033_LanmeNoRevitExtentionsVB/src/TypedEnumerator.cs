/*
 * Adapts a non-generic IEnumerator to IEnumerator<T>: moves and resets go straight to the wrapped
 * iterator, and Current converts the item to T with VB conversion rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
	public class TypedEnumerator<T> : IEnumerator<T>
	{
		private IEnumerator _iterator;

		public T Current
		{
			get
			{
				return Conversions.ToGenericParameter<T>(_iterator.Current);
			}
		}

		object IEnumerator.Current => _iterator.Current;

		public TypedEnumerator(IEnumerator iterator)
		{
			_iterator = iterator;
		}

		public void Reset()
		{
			_iterator.Reset();
		}

		public bool MoveNext()
		{
			return _iterator.MoveNext();
		}

		/// <summary>
		/// Does nothing: the wrapped iterator is not disposed here and stays owned by whoever
		/// created it.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
