using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// Added last to the boot GameObject. In Awake it initialises the managers on its GameObject
	/// and below, in order.
	/// </summary>
	public class Initialiser : MonoBehaviour
	{
		static List<Manager> managers = new List<Manager>();

		void Awake()
		{
			managers = gameObject.GetComponentsInChildren<Manager>().ToList();
			foreach (var manager in managers)
			{
				manager.InitialiseManager();
			}
		}

		public static List<T> GetManagerImplementerList<T>()
		{
			return managers.OfType<T>().ToList();
		}
	}
}
