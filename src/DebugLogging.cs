using System;

namespace DallaVo
{
	/// <summary>
	/// Debug logging settings.
	/// </summary>
	public static class DebugLogging
	{
		/// <summary>
		/// Marks a static string field that names a log category.
		/// </summary>
		[AttributeUsage(AttributeTargets.Field)]
		public class CategoryAttribute : Attribute
		{
		}
	}
}
