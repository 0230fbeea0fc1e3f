using System;
using System.Reflection;
using Telviro.Common.Base.Utils;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Components.UserContext;

namespace Telviro.Common.Layers.UserInterfaceLogic.UserContextForm
{
	/// <summary>
	/// Źródło konfiguracji formularza - należy dopasować i przesłonić do potrzeb
	/// </summary>
	/// <remarks>
	/// 	Źródło może być koszyk lub baza danych.
	/// </remarks>
	public abstract class CUIS_UserContextSourceBase : CUIS_Base
	{
		protected CUIS_UserContextSourceBase(IApplicationLogCore i_oApplicationLogCore, bool i_bMultiLanguageDB) :
			base(i_oApplicationLogCore, i_bMultiLanguageDB)
		{
			m_oLog = new CApplicationLog("Telviro.Common.Layers.UserInterfaceLogic.FormFramework.UIL_FormFramework",Assembly.GetExecutingAssembly(),
				i_oApplicationLogCore, "UIS", "UserContext");
		}

		/// <summary>
		/// Ładuje informacje operatorze
		/// </summary>
		public void LoadUserRights(CUIF_InterfaceCore i_oInterface, IUserContext io_oUserContext)
		{
			try
			{
				GetUserRights(i_oInterface, io_oUserContext);
			}
			catch (Exception oException)
			{
				m_oLog.LogError("IDS_Error_CUIS_UserContextSourceBase_LoadUserRights_Exception_1", oException.Message);
				throw;
			}
		}

		/// <summary>
		/// Ładuje informacje operatorze - należy przesłonić i dopasować do potrzeb
		/// </summary>
		protected abstract void GetUserRights(CUIF_InterfaceCore i_oInterface, IUserContext io_oUserContext);

		private readonly CApplicationLog m_oLog;
	}
}
