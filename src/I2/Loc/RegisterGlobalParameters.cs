/*
 * Base component that joins the localization manager's parameter providers while enabled and
 * relocalizes everything when it joins; this version supplies no parameter values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		#region ILocalizationParamsManager Implementation

		public virtual void OnEnable()
		{
			// The Contains check avoids a duplicate entry and a needless relocalize on repeated
			// enables.
			if (!LocalizationManager.ParamManagers.Contains(this))
			{
				LocalizationManager.ParamManagers.Add (this);
				LocalizationManager.LocalizeAll(true);
			}
		}

		public virtual void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove (this);
		}

		public virtual string GetParameterValue( string ParamName )
		{
			return null;
		}

		#endregion

	}
}
