using System.Collections.Generic;
using DallaVo.Execution;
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

		/// <summary>
		/// Applies the assigned variants, experiment name to variant name: prepares once, then
		/// activates each.
		/// </summary>
		public void ActivateExperimentVariants(IDictionary<string, string> assignedVariants)
		{
			PrepareForActivate();
			foreach (var assignedVariant in assignedVariants)
			{
				ActivateExperimentVariant(assignedVariant.Key, assignedVariant.Value);
			}
		}
	}
}
