/*
 * Adds a configuration source to the user-context form, from which callers load an interface's XML
 * configuration and single control pre-configuration parameters by id. Both loads pass straight
 * through to the source. The source comes from the constructor or, if that got null, from a
 * one-time registration call made before the first load. Its message class claims ids -200 to
 * -299.
 */
using System;

using Telviro.Common.Base.Utils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm
{
	public abstract class CUIL_ConfigurableForm: CUIL_UserContextForm
	{
		private CUIS_ConfigurationSourceBase m_oConfigurationSource;

		protected CUIL_ConfigurableForm(ICommonFormParamsBase i_oCommonFormParams,
			    CUIS_UserContextSourceBase i_oUserContextSource,
			    CUIS_ConfigurationSourceBase i_oConfigurationSource):
			base(i_oCommonFormParams, i_oUserContextSource)
		{
			m_oConfigurationSource = i_oConfigurationSource;
		}

		protected void Ctor_RegisterConfigurationSource(CUIS_ConfigurationSourceBase i_oConfigurationSource)
		{
			// Registration is allowed only while no source is set, so a source given in the
			// constructor cannot be replaced here.
			CUfxAssert.IsNull(m_oConfigurationSource);
			CUfxAssert.IsNotNull(i_oConfigurationSource);
			m_oConfigurationSource = i_oConfigurationSource;
        }

		public CXMLConfigEx GetConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			return m_oConfigurationSource.LoadConfiguration(i_oInterface);
		}

		public Object GetControlPreConfigurationParam(CUIF_InterfaceCore i_oInterface, string i_sParamId)
		{
			return m_oConfigurationSource.LoadControlPreConfigurationParam(i_oInterface, i_sParamId);
		}

		public class CMessages: CUIL_UserContextForm.CMessages
		{
			protected const int def_nMaxMessageId = -200;
			protected const int def_nMinMessageId = -299;

			public static void CheckRange()
			{
				// Keeps this block below the user-context range of -100 to -199, since -200 <
				// -199.
				CUfxAssert.Assert(def_nMaxMessageId < CUIL_UserContextForm.CMessages.def_nMinMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
				CUfxAssert.Assert(def_nMinMessageId <= def_nMaxMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
			}
		}
	}
}
