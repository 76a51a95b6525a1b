using System;

namespace DallaVo.NotificationManagement
{
	/// <summary>
	/// Builds a touchable-object notification closed over the behaviour's own runtime type, or over
	/// the nearest class up its inheritance named parentClassName, so that a listener for that
	/// class hears touches on it. With no behaviour, or no such class, the type is the default.
	/// </summary>
	static class TouchableObjectNotification
	{
		internal static INotification Create(Type notificationDefinition, Type defaultType, UnityBehaviour behaviour, string parentClassName)
		{
			var behaviourType = defaultType;
			for (var type = behaviour == null ? null : behaviour.GetType(); type != null && typeof(UnityBehaviour).IsAssignableFrom(type); type = type.BaseType)
			{
				if (parentClassName == null || type.Name == parentClassName)
				{
					behaviourType = type;
					break;
				}
			}

			return (INotification) Activator.CreateInstance(notificationDefinition.MakeGenericType(behaviourType), new object[] { behaviour });
		}
	}

	/// <summary>
	/// A touch began on the TouchableObject that stands for Behaviour.
	/// </summary>
	public class NotificationTouchDownOnTouchableObject<T> : INotification where T : UnityBehaviour
	{
		public T Behaviour { get; private set; }

		public NotificationTouchDownOnTouchableObject(T behaviour)
		{
			Behaviour = behaviour;
		}

		public static INotification CreateNotification(UnityBehaviour behaviour)
		{
			return TouchableObjectNotification.Create(typeof(NotificationTouchDownOnTouchableObject<>), typeof(T), behaviour, null);
		}

		public static INotification CreateNotificationFromParentName(UnityBehaviour behaviour, string parentClassName)
		{
			return TouchableObjectNotification.Create(typeof(NotificationTouchDownOnTouchableObject<>), typeof(T), behaviour, parentClassName);
		}
	}

	/// <summary>
	/// The TouchableObject that stands for Behaviour was touched, and Behaviour implements neither
	/// touchable interface.
	/// </summary>
	public class NotificationTouchableObjectTouched<T> : INotification where T : UnityBehaviour
	{
		public T Behaviour { get; private set; }

		public NotificationTouchableObjectTouched(T behaviour)
		{
			Behaviour = behaviour;
		}

		public static INotification CreateNotification(UnityBehaviour behaviour)
		{
			return TouchableObjectNotification.Create(typeof(NotificationTouchableObjectTouched<>), typeof(T), behaviour, null);
		}

		public static INotification CreateNotificationFromParentName(UnityBehaviour behaviour, string parentClassName)
		{
			return TouchableObjectNotification.Create(typeof(NotificationTouchableObjectTouched<>), typeof(T), behaviour, parentClassName);
		}
	}
}
