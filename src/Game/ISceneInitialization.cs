/*
 * Scene setup that is disposable, raises Initialized and provides InitializeLevel.
 */
using System;
namespace Game
{
	public interface ISceneInitialization : IDisposable, IAsyncInitialization
	{
		void InitializeLevel();
	}
}
