using DallaVo.Data;
using DallaVo.Execution;
using DallaVo.Modal;
using DallaVo.NotificationManagement;
using UnityEngine;

namespace DallaVo.Experiments
{
	/// <summary>
	/// Base for managers that apply experiment variants. Subclasses supply the preparation step and
	/// per-variant activation.
	/// </summary>
	public abstract class ExperimentManager : Manager
	{
		protected abstract void PrepareForActivate();
		protected abstract void ActivateExperimentVariant(string experiment, string variant);

		public virtual void Initialise()
		{
		}
	}
}
