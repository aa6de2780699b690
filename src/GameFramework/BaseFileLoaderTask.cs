/*
 * Abstract task that keeps its FileLoaderRequest and exposes a result that subclasses fill in
 * through _result.
 */
namespace GameFramework
{

	public abstract class BaseFileLoaderTask : Task, System.IDisposable
	{

		public BaseFileLoaderTask(FileLoaderRequest request)
		{
			Request = request;
		}

		public FileLoaderRequest Request { get; private set; }
		public FileLoaderResult Result { get { return _result; } }

		protected FileLoaderResult _result;

		public virtual void Dispose() { }

	}

}
