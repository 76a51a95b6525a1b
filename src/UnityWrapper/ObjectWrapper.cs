/*
 * Links an object that has the update callbacks to the UpdateManager singleton and keeps a
 * collection of asynchronous executors for it. Registering passes on whatever object it is given.
 * Unregistering and the registration check use the owner from the constructor, and do nothing or
 * give false when there is no manager instance. Reset and Dispose both unregister the owner from
 * every UpdateType value. Reset then starts a new executor collection, while Dispose disposes the
 * current one.
 */
using System;
using DallaVo.Execution;

namespace DallaVo.UnityWrapper
{
	/// <summary>
	/// Holds an object's update registrations and asynchronous work for the update manager.
	/// </summary>
	public class ObjectWrapper<T> : IDisposable where T : class, IObjectWrapperEvents
	{
		readonly T owner;

		public AsyncExecutorCollection AsynchronousExecutors { get; private set; }

		public ObjectWrapper(T owner)
		{
			this.owner = owner;
			AsynchronousExecutors = new AsyncExecutorCollection();
		}

		public void RegisterForUpdate(UpdateType updateType, T updatable)
		{
			UpdateManager.Instance.Register(updateType, updatable);
		}

		public void UnregisterForUpdate(UpdateType updateType)
		{
			if (UpdateManager.Instance != null)
			{
				UpdateManager.Instance.Unregister(updateType, owner);
			}
		}

		public bool IsRegisteredForUpdate(UpdateType updateType)
		{
			return UpdateManager.Instance != null && UpdateManager.Instance.IsRegistered(updateType, owner);
		}

		void UnregisterForAllUpdates()
		{
			foreach (UpdateType updateType in Enum.GetValues(typeof(UpdateType)))
			{
				UnregisterForUpdate(updateType);
			}
		}

		public void Reset()
		{
			UnregisterForAllUpdates();
			AsynchronousExecutors = new AsyncExecutorCollection();
		}

		public void Dispose()
		{
			UnregisterForAllUpdates();
			AsynchronousExecutors.Dispose();
		}
	}

	/// <summary>
	/// The wrapper of a behaviour.
	/// </summary>
	public class BehaviourWrapper<T> : ObjectWrapper<T> where T : class, IBehaviourEvents
	{
		public BehaviourWrapper(T owner) : base(owner)
		{
		}
	}
}
