/*
 * Event data carrying a single item of type T, set once in the constructor.
 */
using System;

namespace LorleVel
{
	public class GenericItemEventArgs<T> : EventArgs
	{
		public GenericItemEventArgs(T item)
		{
			Item = item;
		}

		public T Item { get; private set; }
	}
}
