using System;
using System.Collections.Generic;
using GFAsyncLib;
using UnityEngine;

namespace GFContextLib
{
	/// <summary>
	/// One action of a context in progress: the numbered tasks of every component, each started
	/// once the tasks it waits for have finished (task dependencies inside a component, component
	/// dependencies between components), in the order the components were added. The action's
	/// task finishes when all of them have: done, or failed if any of them failed. A failed task is
	/// logged and does not stop the tasks that wait for it.
	/// </summary>
	internal class GFContextActionRun
	{
		private class Node
		{
			public GFContextComponent Component;
			public uint TaskUid;
			public readonly List<Node> WaitsFor = new List<Node>();
			public GFAsyncTask Task;
			public bool Finished;
		}

		private readonly GFContext _context;
		private readonly GFContextAction _action;
		private readonly List<Node> _nodes = new List<Node>();
		private readonly GFMasterAsyncTask _task;
		private bool _failed;

		public GFContextActionRun(GFContext aContext, GFContextAction aAction,
		                          List<GFContextComponent> aComponents,
		                          List<GFContext.ComponentDependency> aComponentDependencies)
		{
			_context = aContext;
			_action = aAction;
			_task = new GFMasterAsyncTask(aContext.AsyncTaskMgr);

			var nodesOf = new Dictionary<GFContextComponent, Node[]>();

			foreach (GFContextComponent component in aComponents)
			{
				Node[] componentNodes = new Node[component.GetTaskCount(aAction)];

				for (uint taskUid = 0; taskUid < componentNodes.Length; ++taskUid)
				{
					Node node = new Node();
					node.Component = component;
					node.TaskUid = taskUid;
					componentNodes[taskUid] = node;
					_nodes.Add(node);
				}

				foreach (GFContextComponent.TaskDependency dependency in component.TaskDependencies)
				{
					if (dependency.Action == aAction &&
					    dependency.TaskUid < componentNodes.Length &&
					    dependency.DependentTaskUid < componentNodes.Length)
					{
						componentNodes[dependency.DependentTaskUid].WaitsFor.Add(componentNodes[dependency.TaskUid]);
					}
				}

				nodesOf[component] = componentNodes;
			}

			foreach (GFContext.ComponentDependency dependency in aComponentDependencies)
			{
				Node[] nodes;
				Node[] dependentNodes;

				if (dependency.Action == aAction &&
				    nodesOf.TryGetValue(dependency.Component, out nodes) &&
				    nodesOf.TryGetValue(dependency.DependentComponent, out dependentNodes))
				{
					foreach (Node dependentNode in dependentNodes)
					{
						dependentNode.WaitsFor.AddRange(nodes);
					}
				}
			}
		}

		public GFContextAction Action
		{
			get { return _action; }
		}

		/// <summary>
		/// The action's own task: active until every task of the action has finished.
		/// </summary>
		public GFAsyncTask Task
		{
			get { return _task; }
		}

		public bool IsFinished
		{
			get { return _task.IsDone; }
		}

		public bool HasFailed
		{
			get { return _failed; }
		}

		/// <summary>
		/// True when a task of aComponent in this action has started (or it has none).
		/// </summary>
		public bool IsStartedFor(GFContextComponent aComponent)
		{
			return _nodes.TrueForAll(node => node.Component != aComponent) || _nodes.Exists(node => node.Component == aComponent && node.Task != null);
		}

		/// <summary>
		/// True when every task of aComponent in this action has finished.
		/// </summary>
		public bool IsFinishedFor(GFContextComponent aComponent)
		{
			return _nodes.TrueForAll(node => node.Component != aComponent || node.Finished);
		}

		/// <summary>
		/// Notes the tasks that have finished and starts those now free to start. Returns true when
		/// something changed: a task started or the action finished.
		/// </summary>
		public bool Update()
		{
			if (_task.IsDone)
			{
				return false;
			}

			bool progressed = false;
			bool changed = true;

			while (changed)
			{
				changed = false;

				foreach (Node node in _nodes)
				{
					if (node.Task != null && !node.Finished && node.Task.IsDone)
					{
						node.Finished = true;
						changed = true;

						if (node.Task.TaskStatus == GFAsyncTask.Status.eFailed)
						{
							ReportFailure(node);
						}
					}
				}

				foreach (Node node in _nodes)
				{
					if (node.Task == null && CanStart(node))
					{
						Start(node);
						changed = true;
						progressed = true;
					}
				}

				if (!changed && IsBlocked())
				{
					// The waits form a loop: nothing running can ever free the rest, so they start
					// in order rather than hold the context forever.
					Debug.LogError(string.Format("GFContextLib: {0} of {1}: task dependencies form a loop; the remaining tasks start in order",
					                             _action, ContextName));
					foreach (Node node in _nodes)
					{
						if (node.Task == null)
						{
							node.WaitsFor.Clear();
						}
					}
					changed = true;
				}
			}

			if (AllFinished())
			{
				_task.TerminateTask(!_failed);
				progressed = true;
			}

			return progressed;
		}

		private string ContextName
		{
			get { return _context.GetType().Name + " (uid " + _context.ContextUid + ")"; }
		}

		private static bool CanStart(Node aNode)
		{
			foreach (Node waited in aNode.WaitsFor)
			{
				if (!waited.Finished)
				{
					return false;
				}
			}

			return true;
		}

		private void Start(Node aNode)
		{
			GFAsyncTask task;

			try
			{
				task = aNode.Component.StartTask(_action, aNode.TaskUid);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				task = _context.AsyncTaskMgr.FailedInstance;
			}

			if (task == null)
			{
				task = _context.AsyncTaskMgr.DoneInstance;
			}

			aNode.Task = task;
		}

		private void ReportFailure(Node aNode)
		{
			_failed = true;
			Debug.LogError(string.Format("GFContextLib: {0} task {1} of {2} in {3} failed",
			                             _action, aNode.TaskUid, aNode.Component.GetType().Name, ContextName));
		}

		/// <summary>
		/// True when tasks are left to start but none is running that could free them.
		/// </summary>
		private bool IsBlocked()
		{
			bool waiting = false;

			foreach (Node node in _nodes)
			{
				if (node.Task == null)
				{
					waiting = true;
				}
				else if (!node.Finished)
				{
					return false;
				}
			}

			return waiting;
		}

		private bool AllFinished()
		{
			foreach (Node node in _nodes)
			{
				if (!node.Finished)
				{
					return false;
				}
			}

			return true;
		}
	}
}
