/*
 * Disposes a non-null value, then resets the caller's variable to its default.
 */
using System;

namespace DallaVo.Helper
{
	/// <summary>
	/// Helpers for disposable values.
	/// </summary>
	public static class DisposableHelper
	{
		public static void DisposeAndMakeDefault<T>(ref T disposable) where T : IDisposable
		{
			if (disposable != null)
			{
				disposable.Dispose();
			}

			disposable = default(T);
		}
	}
}
