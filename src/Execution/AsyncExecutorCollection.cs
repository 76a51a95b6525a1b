using System;
using System.Collections.Generic;

namespace DallaVo.Execution
{
	/// <summary>
	/// An object's running asynchronous work, disposed together with the object's wrapper.
	/// </summary>
	public class AsyncExecutorCollection : IDisposable
	{
		readonly List<IDisposable> executors = new List<IDisposable>();

		public void Add(IDisposable executor)
		{
			executors.Add(executor);
		}

		public void Dispose()
		{
			foreach (var executor in executors)
			{
				executor.Dispose();
			}

			executors.Clear();
		}
	}
}
