/*
 * Extends the dependent-controls form with a fields-configuration source, through which callers
 * load a fields configuration for an interface and clear that source's cache. The source comes
 * either from the constructor or, when the constructor got null, from a one-time registration call
 * that must happen before any load. Its nested message class reserves ids -400 to -499 and checks
 * that they sit below the parent's range.
 */
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm
{
	public abstract class CUIL_ConfigurableFieldsForm: CUIL_DependendControlsForm
	{
		private CUIS_FieldsConfigurationSourceBase m_oFieldsConfigurationSource;

		protected CUIL_ConfigurableFieldsForm(ICommonFormParamsBase i_oCommonFormParams,
				CUIS_UserContextSourceBase i_oUserContextSource,
				CUIS_ConfigurationSourceBase i_oConfigurationSource,
				CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource):
			base(i_oCommonFormParams, i_oUserContextSource, i_oConfigurationSource)
		{
			m_oFieldsConfigurationSource = i_oFieldsConfigurationSource;
		}

		/// <summary>
		/// Asserts that the source is still unset, so this only fits subclasses that passed null to
		/// the constructor; a second call or a null argument fails the asserts.
		/// </summary>
		protected virtual void Ctor_RegisterFieldsConfigurationSource(
				CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource)
		{
			CUfxAssert.IsNull(m_oFieldsConfigurationSource);
			CUfxAssert.IsNotNull(i_oFieldsConfigurationSource);
			m_oFieldsConfigurationSource = i_oFieldsConfigurationSource;
		}

		public IFieldsFormConfiguration GetFieldsConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			// Needs a source from the constructor or from the registration call, because the field
			// is read here without a null check.
			return m_oFieldsConfigurationSource.LoadFieldsConfiguration(i_oInterface);
		}

		protected void CancelFieldsConfigurationCache()
		{
			m_oFieldsConfigurationSource.CancelCache();
		}

		public class CMessages: CUIL_DependendControlsForm.CMessages
		{
			protected const int def_nMaxMessageId = -400;
			protected const int def_nMinMessageId = -499;

			public static void CheckRange()
			{
				// The parent range is -300 to -399, and -400 < -399 holds, so the two ranges
				// cannot overlap.
				CUfxAssert.Assert(def_nMaxMessageId < CUIL_DependendControlsForm.CMessages.def_nMinMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
				CUfxAssert.Assert(def_nMinMessageId <= def_nMaxMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
			}
		}
	}
}
