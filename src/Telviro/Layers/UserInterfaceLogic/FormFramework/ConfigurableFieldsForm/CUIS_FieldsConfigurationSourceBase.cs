using System;
using System.Reflection;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm
{
	/// <summary>
	/// Źródło konfiguracji formularza - należy dopasować i przesłonić do potrzeb
	/// </summary>
	/// <remarks>
	/// 	Źródło może być koszyk lub baza danych.
	/// </remarks>
	public abstract class CUIS_FieldsConfigurationSourceBase : CUIS_Base
	{
		protected CUIS_FieldsConfigurationSourceBase(IApplicationLogCore i_oApplicationLogCore, bool i_bMultiLanguageDB) :
			base(i_oApplicationLogCore, i_bMultiLanguageDB)
		{
			m_oLog = new CApplicationLog("Telviro.Common.Layers.UserInterfaceLogic.FormFramework.UIL_FormFramework", Assembly.GetExecutingAssembly(),
				i_oApplicationLogCore, "UIS", "FieldsConfig");
		}

		/// <summary>
		/// Wczytuje Konfigurację elementów formularza - należy przesłonić i dopasować do potrzeby
		/// </summary>
		/// <param name="i_oInterface"></param>
		/// <returns></returns>
		public IFieldsFormConfiguration LoadFieldsConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			try
			{
				CUfxAssert.IsNotNull(i_oInterface);
				return GetFieldsConfiguration(i_oInterface);
			}
			catch (Exception oException)
			{
				m_oLog.LogError("IDS_Error_CUIS_FieldsConfigurationSourceBase_LoadFieldsConfiguration_Exception_1", oException.Message);
				// A bare throw keeps the original stack trace of the override's exception.
				throw;
			}
		}

		/// <summary>
		/// Tworzy konfigurację elementów formularza - należy przesłonić i dopasować do potrzeby
		/// </summary>
		/// <param name="i_oInterface"></param>
		/// <returns></returns>
		protected abstract IFieldsFormConfiguration GetFieldsConfiguration(CUIF_InterfaceCore i_oInterface);

		/// <summary>
		/// Anuluje cachować - należy przesłonić i dopasować do potrzeb
		/// </summary>
		public abstract void CancelCache();

		private readonly CApplicationLog m_oLog;
	}
}
