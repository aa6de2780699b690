/*
 * Builds a debug page titled "Fielders" that holds one sub-page per fielder and follows the
 * collection's set and removed events. The Fielders setter does all the wiring: it clears pages
 * and unsubscribes from the old collection, then subscribes to the new one and fills pages at
 * once. Nothing happens unless the config debug flag is on.
 */
using GameFramework.debug.control;

namespace Game.debug
{
	public class FielderCollectionPage : Page
	{
		private FielderCollection __fielders;

		public FielderCollectionPage(FielderCollection fielders) : base("Fielders")
		{
			if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				Fielders = fielders;
			}
		}

		public override void Dispose()
		{
			if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Assigning null through the setter removes the sub-pages and detaches both event
				// handlers.
				Fielders = null;
			}
		}

		private void OnFieldersSet()
		{
			if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				Fielders.ForEach(f => Add(new FielderPage(f)));
			}
		}

		private void OnFieldersCleared()
		{
			if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				RemoveAllSubPages();
			}
		}

		private FielderCollection Fielders
		{
			get { return __fielders; }
			set
			{
				// Assigning the collection already held does nothing, so handlers are not attached
				// twice.
				if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && (Fielders != value))
				{
					if(Fielders != null)
					{
						OnFieldersCleared();
						Fielders.OnFieldersSet -= OnFieldersSet;
						Fielders.OnFieldersRemoved -= OnFieldersCleared;
					}

					__fielders = value;

					if(Fielders != null)
					{
						Fielders.OnFieldersSet += OnFieldersSet;
						Fielders.OnFieldersRemoved += OnFieldersCleared;
						OnFieldersSet();
					}
				}
			}
		}
	}
}
