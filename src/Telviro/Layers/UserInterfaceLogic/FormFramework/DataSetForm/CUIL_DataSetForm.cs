/*
 * Form logic for forms that edit a data set. It holds an optional form-data object, set once in
 * the constructor or through Ctor_RegisterFormData, and it may own that object for disposal. It
 * reaches the view through a cast to IUIF_DataSetForm to bind and unbind controls and to set up a
 * currency manager. Initialization runs the base steps, then prepares the UPC object and then the
 * currency manager. A handler for position-change messages forwards to the OnPositionChanged hook.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.FeatureForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
	public abstract class CUIL_DataSetForm : CUIL_FeatureForm
	{
		protected CUIL_DataSetForm
		(
			ICommonFormParamsBase i_oCommonFormParams,
			CUIS_UserContextSourceBase i_oUserContextSource,
			CUIS_ConfigurationSourceBase i_oConfigurationSource,
			CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource,
			bool i_bReloadDictionaryDefinitions,
			bool i_bUseDictionaryDescriptionCache,
			CUIS_DictionarySourceBase i_oDictionarySource,
			int i_nDesignerFormMode,
			int i_nStartingFormMode,
			CUID_FormDataCore i_oFormData,
			bool i_bDisposeFormData
		) : base
		(
			i_oCommonFormParams,
			i_oUserContextSource,
			i_oConfigurationSource,
			i_oFieldsConfigurationSource,
			i_bReloadDictionaryDefinitions,
			i_bUseDictionaryDescriptionCache,
			i_oDictionarySource,
			i_nDesignerFormMode,
			i_nStartingFormMode
		) {
			// Form data is optional here. SetFormData asserts a first assignment, so supplying it
			// both here and through Ctor_RegisterFormData trips that assertion.
			if( i_oFormData != null )
			{
				SetFormData( i_oFormData );
			}

			// Ownership flag: only when it is true does Dispose dispose the form data.
			m_bDisposeFormData = i_bDisposeFormData;

			RegisterEvents();
		}

		public void Ctor_RegisterFormData( CUID_FormDataCore i_oFormData )
		{
			SetFormData( i_oFormData );
		}

		/// <summary>
		/// Asserts that form data was registered; the interface argument is not used.
		/// </summary>
		public void InitMainData( CUIF_InterfaceCore io_oInterface )
		{
			CUfxAssert.IsNotNull( m_oFormData );
			m_oFormData.Initialize();
		}

		public override void Initialization( CUIF_InterfaceCore io_oInterface )
		{
			base.Initialization( io_oInterface );

			if( m_oFormData != null )
			{
				// The UPC is asserted non-null and given the form's log core; this method does not
				// keep it.
				CUPC_Base oUpc = m_oFormData.CreateUPC();
				CUfxAssert.IsNotNull( oUpc );
				oUpc.Ctor_SetApplicationLogCore(p_oApplicationLogCore);
			}

			// Runs after the base initialization. The default data source is null, so this does
			// nothing unless a subclass overrides GetCurrencyManagerDataSource.
			CurrencyManagerInitialization( io_oInterface );
		}

		protected override void ResetFormValidation( CUIF_InterfaceCore i_oInterface )
		{
			base.ResetFormValidation( i_oInterface );

			if( m_oFormData != null )
			{
				// Clears data-level errors after the base has reset the form validation.
				m_oFormData.ClearErrors();
			}
		}

		protected override CMessage AfterValidation( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface )
		{
			if( m_oFormData != null )
			{
				// Data errors are cleared before the base AfterValidation runs.
				m_oFormData.ClearErrors();
			}

			return base.AfterValidation( i_oActionParams, i_oInterface );
		}

		protected override CMessage FormClosing( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing )
		{
			CUfxAssert.IsNotNull( io_oInterface );

			// Controls are detached from the form data before the base closing logic runs.
			IUIF_DataSetForm oDataSetForm = InterfaceCast_DataSetForm( io_oInterface );
			oDataSetForm.UnbindControls();

			return base.FormClosing( i_oActionParams, io_oInterface, i_bForceClosing );
		}

		/// <summary>
		/// Override this to return a data source and its member name; returning null disables
		/// currency manager setup.
		/// </summary>
		protected virtual object GetCurrencyManagerDataSource( CUIF_InterfaceCore io_oInterface, out string o_sDataMember )
		{
			o_sDataMember = null;
			return null;
		}

		protected virtual bool CurrencyManagerInitialization( CUIF_InterfaceCore io_oInterface )
		{
			string sDataMember;
			object oDataSource = GetCurrencyManagerDataSource( io_oInterface, out sDataMember );
			if( oDataSource == null )
			{
				// A null source must come with a null member: an override that returns a null
				// source with "Orders" as the member trips this assertion.
				CUfxAssert.IsNull( sDataMember );
				return false;
			}

			IUIF_DataSetForm oDataSetForm = InterfaceCast_DataSetForm( io_oInterface );
			oDataSetForm.InitCurrencyManager( oDataSource, sDataMember );
			return true;
		}

		protected override void Dispose( bool i_bDisposing )
		{
			// Form data is disposed only on explicit disposal and only when this form owns it; the
			// base Dispose is always called.
			if( i_bDisposing )
			{
				if( m_bDisposeFormData )
				{
					if( m_oFormData != null )
					{
						m_oFormData.Dispose();
					}
				}
			}
			base.Dispose( i_bDisposing );
		}

		public class CMessages : CUIL_FeatureForm.CMessages
		{
			/// <summary>
			/// This level's message ids occupy -899 to -800.
			/// </summary>
			protected new const int def_nMaxMessageId = -800;
			protected new const int def_nMinMessageId = -899;

			static public new void CheckRange()
			{
				// The first check requires this range to lie strictly below the parent's minimum
				// id so the ranges cannot overlap. The second check requires the message id to
				// fall inside this range.
				bool bResult = ( def_nMaxMessageId < CUIL_FeatureForm.CMessages.def_nMinMessageId );
				CUfxAssert.Assert( bResult, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji" );
				bResult = ( def_nMinMessageId <= nCurrencyManagerPositionChanged && nCurrencyManagerPositionChanged <= def_nMaxMessageId );
				CUfxAssert.Assert( bResult, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji" );
			}

			#region Komunikaty komunikatorów

			/// <summary>
			/// Takes the top of the range, -800.
			/// </summary>
			public const int nCurrencyManagerPositionChanged = def_nMaxMessageId;

			#endregion
		}

		protected CUID_FormDataCore p_oFormData
		{
			get
			{
				// Asserts that form data is present; test p_bHasFormData first when it may be
				// absent.
				CUfxAssert.IsNotNull( m_oFormData );
				return m_oFormData;
			}
		}

		protected bool p_bHasFormData
		{
			get
			{
				return m_oFormData != null;
			}
		}

		protected void ReloadData( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, string i_sReloadTaskId, object i_oReloadTaskParam )
		{
			CUfxAssert.IsNotNull( i_oActionParams );
			CUfxAssert.IsNotNull( io_oInterface );

			IUIF_DataSetForm oDataSetForm = InterfaceCast_DataSetForm( io_oInterface );
			// The first call skips UnbindControls because this method has not bound anything yet.
			// Later calls unbind, reload and then rebind.
			if( m_bFirstReloading )
			{
				m_bFirstReloading = false;
			}
			else
			{
				oDataSetForm.UnbindControls();
			}
			m_oFormData.ReloadData( io_oInterface, i_sReloadTaskId, i_oReloadTaskParam );
			oDataSetForm.BindControls( m_oFormData );
		}

		protected virtual CMessage OnPositionChanged( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface )
		{
			return null;
		}

		protected static IUIF_DataSetForm InterfaceCast_DataSetForm( IUIF_InterfaceCore i_oInterface )
		{
			// The as cast gives null when the view does not implement IUIF_DataSetForm, and the
			// assertion catches that.
			IUIF_DataSetForm oDataSetForm = i_oInterface as IUIF_DataSetForm;
			CUfxAssert.IsNotNull( oDataSetForm );
			return oDataSetForm;
		}

		CMessage OnCurrencyManagerPositionChanged( CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface )
		{
			// Private bridge registered for the message, so subclasses override only
			// OnPositionChanged.
			return OnPositionChanged( i_oActionParams, io_oInterface );
		}

		void RegisterEvents()
		{
			RegisterEvent( CMessages.nCurrencyManagerPositionChanged, OnCurrencyManagerPositionChanged );
		}

		private void SetFormData( CUID_FormDataCore i_oFormData )
		{
			// Asserts that no form data was set before and that the new value is not null.
			CUfxAssert.IsFirstAssignment_NotNull( m_oFormData, i_oFormData );
			m_oFormData = i_oFormData;
			// The form data gets the same log core as the form.
			m_oFormData.Ctor_SetApplicationLogCore(p_oApplicationLogCore);
		}

		private CUID_FormDataCore m_oFormData;
		private bool m_bFirstReloading = true;
		private readonly bool m_bDisposeFormData = true;
	}
}
