using System;

namespace DallaVo.Helper
{
	/// <summary>
	/// Helpers for describing objects by type.
	/// </summary>
	public static class TypeHelper
	{
		/// <summary>
		/// The type's name and, for a Unity object, its name.
		/// </summary>
		public static string GetDebugString(object target)
		{
			var unityObject = target as UnityEngine.Object;
			return unityObject == null ? target.GetType().Name : target.GetType().Name + " (" + unityObject.name + ")";
		}
	}

	/// <summary>
	/// Marks a field that is not serialised.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerialiseIgnoreAttribute : Attribute
	{
	}
}
