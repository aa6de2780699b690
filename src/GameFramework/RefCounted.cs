/*
 * Pairs an object with a use count that starts at 1. Acquire and Release only change the count, so
 * callers decide what to do when it reaches zero.
 */
using System;

using GameFramework;

namespace GameFramework
{
	public class RefCounted<T> where T:class
	{
		public RefCounted( T obj )
		{
			Count = 1;
			Object = obj;
		}

		public int Count { get; private set; }
		public T Object { get; private set;}

		public void Acquire()
		{
			Count++;
		}

		public void Release()
		{
			Count--;
		}
	}
}
