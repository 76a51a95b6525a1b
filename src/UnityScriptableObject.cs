/*
 * Base ScriptableObject that holds an ObjectWrapper only while enabled, creating it in OnEnable
 * and disposing it in OnDisable or Dispose. Update registration and async executor access go
 * through that wrapper. The base OnUpdate, OnLateUpdate and OnFixedUpdate throw, so subclasses
 * override them without calling down.
 */
using System;
using DallaVo.Execution;
using DallaVo.Helper;
using DallaVo.UnityWrapper;
using UnityEngine;

namespace DallaVo
{
	public abstract class UnityScriptableObject : ScriptableObject, IObjectWrapperEvents
	{
		[SerialiseIgnore] ObjectWrapper<UnityScriptableObject> wrapper;

		/// <summary>
		/// Outside the enabled span the wrapper is null. IsRegisteredForUpdate and Reset check for
		/// that, while the executor and registration calls expect it to be set.
		/// </summary>
		public AsyncExecutorCollection GetAsynchronousExecutors()
		{
			return wrapper.AsynchronousExecutors;
		}

		public bool IsRegisteredForUpdate(UpdateType updateType)
		{
			if (wrapper == null)
			{
				return false;
			}

			return wrapper.IsRegisteredForUpdate(updateType);
		}

		public void RegisterForUpdate(UpdateType updateType)
		{
			wrapper.RegisterForUpdate(updateType, this);
		}

		public void UnregisterForUpdate(UpdateType updateType)
		{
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

		public virtual void Reset()
		{
			if (wrapper != null)
			{
				wrapper.Reset();
			}
		}

		public virtual void Dispose()
		{
			DisposableHelper.DisposeAndMakeDefault(ref wrapper);
		}

		protected virtual void OnEnable()
		{
			wrapper = new ObjectWrapper<UnityScriptableObject>(this);
		}

		protected virtual void OnDisable()
		{
			DisposableHelper.DisposeAndMakeDefault(ref wrapper);
		}

		public override string ToString()
		{
			return TypeHelper.GetDebugString(this);
		}
	}
}
