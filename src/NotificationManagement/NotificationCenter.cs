using System;
using System.Collections.Generic;

namespace DallaVo.NotificationManagement
{
	/// <summary>
	/// Marks a class whose instances are sent through the notification registry.
	/// </summary>
	public interface INotification
	{
	}

	/// <summary>
	/// One registry keyed by notification type. Trigger reaches every callback listening for the
	/// notification's runtime type; a listener that is a destroyed Unity object is dropped.
	/// </summary>
	public static class NotificationCenter
	{
		static readonly Dictionary<Type, List<KeyValuePair<object, Action<INotification>>>> listeners = new Dictionary<Type, List<KeyValuePair<object, Action<INotification>>>>();

		public static void Listen<T>(this object source, object listener, Action<T> callback) where T : INotification
		{
			List<KeyValuePair<object, Action<INotification>>> typeListeners;
			if (!listeners.TryGetValue(typeof(T), out typeListeners))
			{
				typeListeners = new List<KeyValuePair<object, Action<INotification>>>();
				listeners.Add(typeof(T), typeListeners);
			}

			typeListeners.Add(new KeyValuePair<object, Action<INotification>>(listener, notification => callback((T) notification)));
		}

		public static void Trigger(this object source, INotification notification)
		{
			List<KeyValuePair<object, Action<INotification>>> typeListeners;
			if (!listeners.TryGetValue(notification.GetType(), out typeListeners))
			{
				return;
			}

			typeListeners.RemoveAll(entry => entry.Key is UnityEngine.Object && (UnityEngine.Object) entry.Key == null);
			foreach (var entry in typeListeners.ToArray())
			{
				entry.Value(notification);
			}
		}
	}
}
