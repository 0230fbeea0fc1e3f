/*
 * Configuration sources derive from this abstract base. Each public Load method checks its
 * arguments and then calls the matching abstract Get method that a subclass implements. Any
 * exception is written to one shared log and then rethrown, so callers still see the failure.
 */
using System;
using System.Reflection;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.Base.Collections;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm
{
	/// <summary>
	/// Bazowa klasa źródła konfiguracji formatki
	/// </summary>
	public abstract class CUIS_ConfigurationSourceBase : CUIS_Base
	{
		/// <summary>
		/// Created once in the constructor and used only by the two catch blocks below.
		/// </summary>
		readonly CApplicationLog m_oLog;

		protected CUIS_ConfigurationSourceBase
		(
			IApplicationLogCore i_oApplicationLogCore
			, bool i_bMultiLanguageDB
		)
			: base
			(
				i_oApplicationLogCore
				, i_bMultiLanguageDB
			)
		{
			// Built from the executing assembly and the log core passed in, so errors from every
			// subclass are logged under the same fixed name and category strings.
			m_oLog = new CApplicationLog
			(
				"Telviro.Common.Layers.UserInterfaceLogic.FormFramework.UIL_FormFramework",
				Assembly.GetExecutingAssembly(),
				i_oApplicationLogCore,
				"UIS",
				"Config"
			);
		}

		public CXMLConfigEx LoadConfiguration( CUIF_InterfaceCore i_oInterface )
		{
			try
			{
				CUfxAssert.IsNotNull( i_oInterface );
				return GetConfiguration( i_oInterface );
			}
			catch( Exception e )
			{
				// Only the exception message is logged; the bare throw then rethrows the original
				// exception with its stack trace intact.
				m_oLog.LogError( "IDS_Error_CUIS_ConfigurationSourceBase_LoadConfiguration_Exception_1", e.Message );
				throw;
			}
		}

		public object LoadControlPreConfigurationParam( CUIF_InterfaceCore i_oInterface, string i_sParamId )
		{
			try
			{
				CUfxAssert.IsNotNull( i_oInterface );
				CUfxAssert.StringNotEmpty( i_sParamId );

				return GetControlPreConfigurationParam( i_oInterface, i_sParamId );
			}
			catch( Exception e )
			{
				// The parameter id is logged next to the message, so the entry shows which key
				// failed.
				m_oLog.LogError( "IDS_Error_CUIS_ConfigurationSourceBase_LoadControlPreConfigurationParam_Exception_2", i_sParamId, e.Message);
				throw;
			}
		}

		/// <summary>
		/// Subclasses supply the real lookup; the public Load wrappers call these after their
		/// argument checks and add the error logging.
		/// </summary>
		protected abstract CXMLConfigEx GetConfiguration( CUIF_InterfaceCore i_oInterface );
		protected abstract object GetControlPreConfigurationParam( CUIF_InterfaceCore i_oInterface, string i_sParamId );
	}
}
