/*
 * Abstract disposable base whose Reset and Dispose do nothing unless overridden.
 */
using System;

namespace Game
{
	public abstract class Controller : IDisposable
	{
		public Controller()
		{
		}
		
		public virtual void Reset()
		{
		}
		
		public virtual void Dispose()
		{
		}
	}
}
