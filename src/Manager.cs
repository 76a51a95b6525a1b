using System.Collections.Generic;
using System.Linq;

namespace DallaVo
{
	/// <summary>
	/// A component that the Initialiser starts, and that keeps a set of objects it manages.
	/// </summary>
	public class Manager : UnityBehaviour
	{
		readonly List<object> managedObjects = new List<object>();

		/// <summary>
		/// Called by the Initialiser. Not named Initialise, which ExperimentManager declares.
		/// </summary>
		public void InitialiseManager()
		{
			OnInitialise();
		}

		protected virtual void OnInitialise()
		{
		}

		public void RegisterManagedBehaviour(UnityBehaviour behaviour)
		{
			if (!managedObjects.Contains(behaviour))
			{
				managedObjects.Add(behaviour);
			}
		}

		public void ReleaseManagedObject(object managedObject)
		{
			managedObjects.Remove(managedObject);
		}

		/// <summary>
		/// A snapshot, so a caller looping over it may register or release objects.
		/// </summary>
		public List<T> GetManagedObjects<T>()
		{
			return managedObjects.OfType<T>().ToList();
		}
	}
}
