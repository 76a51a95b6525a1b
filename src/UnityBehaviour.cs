/*
 * Base MonoBehaviour that owns a BehaviourWrapper from Awake until OnDestroy and routes update
 * registration and async executor access through it. Subclasses that register for an update type
 * override the matching OnUpdate, OnLateUpdate or OnFixedUpdate. The base versions throw, so
 * overrides must not call down to them.
 */
using System;
using DallaVo.Execution;
using DallaVo.Helper;
using DallaVo.UnityWrapper;
using UnityEngine;

namespace DallaVo
{
	public class UnityBehaviour : MonoBehaviour, IBehaviourEvents
	{
		BehaviourWrapper<UnityBehaviour> wrapper;
		public bool isQuittingApplication { get; private set; }

		public virtual void Awake()
		{
			wrapper = new BehaviourWrapper<UnityBehaviour>(this);
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		/// <summary>
		/// The guard means a call before Awake or after OnDestroy, when the wrapper is null, does
		/// nothing.
		/// </summary>
		public virtual void Reset()
		{
			if (wrapper != null)
			{
				wrapper.Reset();
			}
		}

		public virtual void OnDestroy()
		{
			DisposableHelper.DisposeAndMakeDefault(ref wrapper);
		}

		public virtual void OnApplicationQuit()
		{
			isQuittingApplication = true;
		}

		public AsyncExecutorCollection GetAsynchronousExecutors()
		{
			return wrapper.AsynchronousExecutors;
		}

		public void RegisterForUpdate(UpdateType updateType)
		{
			wrapper.RegisterForUpdate(updateType, this);
		}

		public bool IsRegisteredForUpdate(UpdateType updateType)
		{
			if (wrapper == null)
			{
				return false;
			}

			return wrapper.IsRegisteredForUpdate(updateType);
		}

		/// <summary>
		/// After OnApplicationQuit, unregistering is skipped entirely, so teardown during quit does
		/// not reach the wrapper.
		/// </summary>
		public void UnregisterForUpdate(UpdateType updateType)
		{
			if (isQuittingApplication)
			{
				return;
			}

			wrapper.UnregisterForUpdate(updateType);
		}

		public virtual UpdateState OnUpdate()
		{
			throw new InvalidOperationException("Don't call down to this base method - it's not necessary.");
		}

		public virtual UpdateState OnLateUpdate()
		{
			throw new InvalidOperationException("Don't call down to this base method - it's not necessary.");
		}

		public virtual UpdateState OnFixedUpdate()
		{
			throw new InvalidOperationException("Don't call down to this base method - it's not necessary.");
		}
	}
}
