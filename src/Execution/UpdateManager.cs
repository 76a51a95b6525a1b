using System;
using System.Collections.Generic;
using DallaVo.UnityWrapper;

namespace DallaVo.Execution
{
	/// <summary>
	/// Calls OnUpdate, OnLateUpdate and OnFixedUpdate on the objects registered for each update
	/// type, and drops an object whose call returns UpdateState.Unregister.
	/// </summary>
	public class UpdateManager : Manager
	{
		readonly Dictionary<UpdateType, List<IObjectWrapperEvents>> registered = new Dictionary<UpdateType, List<IObjectWrapperEvents>>();

		public static UpdateManager Instance { get; private set; }

		protected override void OnInitialise()
		{
			base.OnInitialise();
			Instance = this;
		}

		List<IObjectWrapperEvents> GetList(UpdateType updateType)
		{
			List<IObjectWrapperEvents> list;
			if (!registered.TryGetValue(updateType, out list))
			{
				list = new List<IObjectWrapperEvents>();
				registered.Add(updateType, list);
			}

			return list;
		}

		public void Register(UpdateType updateType, IObjectWrapperEvents updatable)
		{
			if (!IsRegistered(updateType, updatable))
			{
				GetList(updateType).Add(updatable);
			}
		}

		public void Unregister(UpdateType updateType, IObjectWrapperEvents updatable)
		{
			GetList(updateType).Remove(updatable);
		}

		public bool IsRegistered(UpdateType updateType, IObjectWrapperEvents updatable)
		{
			return GetList(updateType).Contains(updatable);
		}

		/// <summary>
		/// Runs over a copy, so a callback may unregister; an object unregistered meanwhile is
		/// skipped.
		/// </summary>
		void Run(UpdateType updateType, Func<IObjectWrapperEvents, UpdateState> callback)
		{
			foreach (var updatable in GetList(updateType).ToArray())
			{
				if (IsRegistered(updateType, updatable) && callback(updatable) == UpdateState.Unregister)
				{
					Unregister(updateType, updatable);
				}
			}
		}

		void Update()
		{
			Run(UpdateType.Update, updatable => updatable.OnUpdate());
		}

		void LateUpdate()
		{
			Run(UpdateType.LateUpdate, updatable => updatable.OnLateUpdate());
		}

		void FixedUpdate()
		{
			Run(UpdateType.FixedUpdate, updatable => updatable.OnFixedUpdate());
		}
	}
}
