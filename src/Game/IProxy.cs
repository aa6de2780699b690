/*
 * Disposable holder that exposes one Unity Object through its Object property.
 */
using System;
using UnityEngine;
namespace Game
{
	public interface IProxy : IDisposable
	{
		UnityEngine.Object Object { get; }
	}
}
