using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Components.ScanCodeFilter;

namespace Telviro.Common.Layers.UserInterfaceLogic.FeatureForm
{
	/// <summary>
	/// Formularz z funkcjami wystarczającymi do tworzenia formularzy biznesowych
	/// </summary>
	public abstract class CUIL_FeatureForm : CUIL_ValidatingForm
	{
		protected CUIL_FeatureForm
			( ICommonFormParamsBase i_oCommonFormParams
			, CUIS_UserContextSourceBase i_oUserContextSource
			, CUIS_ConfigurationSourceBase i_oConfigurationSource
			, CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource
			, bool i_bReloadDictionaryDefinitions
			, bool i_bUseDictionaryDescriptionCache
			, CUIS_DictionarySourceBase i_oDictionarySource
			, int i_nDesignerFormMode
			, int i_nStartingFormMode
			)
			: base
			( i_oCommonFormParams
			, i_oUserContextSource
			, i_oConfigurationSource
			, i_oFieldsConfigurationSource
			, i_bReloadDictionaryDefinitions
			, i_bUseDictionaryDescriptionCache
			, i_oDictionarySource
			)
		{
			// The starting mode must be non-negative, or -1 to leave the mode unchanged in
			// BeforeShow.
			CUfxAssert.IsNotNegativeOrIsEmpty(i_nStartingFormMode, -1);

			m_nStartingFormMode = i_nStartingFormMode;
			// The scan code handler is registered for every instance, before any derived
			// constructor runs.
			RegisterEvents();
		}

		/// <summary>
		/// Ustawienie filtra kodów kreskowych<br/>
		/// Metoda powinna być "wołana" tylko z konstruktora(ConfigureFromInterface)
		/// </summary>
		/// <param name="i_oScanCodeMessageFilterParams"></param>
		public void Ctor_SetScanCodeMessageFilterParams(IScanCodeMessageFilterParams i_oScanCodeMessageFilterParams)
		{
			// This can be assigned only once and only to a non-null object.
			// SetScanCodeMessageFilterParams fails until this has been called.
			CUfxAssert.IsFirstAssignment_NotNull(m_oScanCodeMessageFilterParams, i_oScanCodeMessageFilterParams);
			m_oScanCodeMessageFilterParams = i_oScanCodeMessageFilterParams;
		}

		protected override CMessage ChildFormClosed(IUI_Form i_oClosedChild, CUIF_InterfaceCore io_oInterface)
		{
			// The child's window state is copied before the base class handles the closed child.
			ChildFormClosedPrv(i_oClosedChild, io_oInterface);

			return base.ChildFormClosed(i_oClosedChild, io_oInterface);
		}

		/// <summary>
		/// Ustawianie parametrów filtra kodów kreskowych
		/// </summary>
		/// <param name="i_nScanCharTimeout"></param>
		/// <param name="i_nMinScanCodeLength"></param>
		/// <param name="i_bAllowLeadingAlpha"></param>
		protected void SetScanCodeMessageFilterParams(int i_nScanCharTimeout, int i_nMinScanCodeLength, bool i_bAllowLeadingAlpha)
		{
			CUfxAssert.IsNotNegative(i_nScanCharTimeout);
			CUfxAssert.IsNotNegative(i_nMinScanCodeLength);
			CUfxAssert.IsNotNull(m_oScanCodeMessageFilterParams);

			m_oScanCodeMessageFilterParams.p_bAllowLeadingAlpha = i_bAllowLeadingAlpha;
			m_oScanCodeMessageFilterParams.p_nMinScanCodeLength = i_nMinScanCodeLength;
			m_oScanCodeMessageFilterParams.p_nScanCharTimeout = i_nScanCharTimeout;
		}

		/// <summary>
		/// Metoda musi być przesłonięta w formularzu biznesowymi musi na przesłoniętej
		/// metodzie wywoływać metodę bazową
		/// </summary>
		/// <param name="i_oInterface"></param>
		/// <param name="i_nModeId"></param>
		/// <param name="i_bBeforeShow"></param>
		protected virtual void ChangeFormMode(CUIF_InterfaceCore i_oInterface, int i_nModeId, bool i_bBeforeShow)
		{
			CUfxAssert.IsNotNegative(i_nModeId);
			CUfxAssert.IsNotNull(i_oInterface);

			IUIF_FeatureForm oFeatureForm = InterfaceCast_FeatureForm(i_oInterface);
			oFeatureForm.ChangeFormMode(i_nModeId);
		}

		/// <summary>
		/// Metoda ta jest czymś w rodzaju "API", a więc nie powinna się zmieniać
		/// </summary>
		/// <param name="i_oInterface"></param>
		/// <param name="i_nSwitchingFamilyId"></param>
		/// <param name="i_nControlsGroupId"></param>
		protected static void SwitchControlsGroup(CUIF_InterfaceCore i_oInterface, int i_nSwitchingFamilyId, int i_nControlsGroupId)
		{
			CUfxAssert.IsNotNull(i_oInterface);

			IUIF_FeatureForm oFeatureForm = InterfaceCast_FeatureForm(i_oInterface);
			oFeatureForm.SwitchControlsGroup(i_nSwitchingFamilyId, i_nControlsGroupId, false);
		}

		/// <param name="i_bOptimizedSwitching">Należy ustawiać true jeżeli grupa kontrolek jest już na ekranie i jej nie modyfikujemy
		/// lub dodajemy nowe elementy, natomiast mają wartości niemodyfikowalne</param>
		protected static void SwitchControlsGroup(CUIF_InterfaceCore i_oInterface, int i_nSwitchingFamilyId, int i_nControlsGroupId, bool i_bOptimizedSwitching)
		{
			CUfxAssert.IsNotNull(i_oInterface);

			IUIF_FeatureForm oFeatureForm = InterfaceCast_FeatureForm(i_oInterface);
			oFeatureForm.SwitchControlsGroup(i_nSwitchingFamilyId, i_nControlsGroupId, i_bOptimizedSwitching);
		}

		public override void BeforeShow(CUIF_InterfaceCore io_oInterface)
		{
			// The base preparation runs first, and the starting mode is applied after it. A
			// negative mode means no change.
			base.BeforeShow(io_oInterface);

			if (m_nStartingFormMode >= 0)
			{
				ChangeFormMode(io_oInterface, m_nStartingFormMode, true);
			}
		}

		/// <summary>
		/// Podstawowa obsługa kodu kreskowego<br/>
		/// Przesłonić gdy chcesz obsłużyć kod kreskowy
		/// </summary>
		/// <param name="io_oInterface"></param>
		/// <param name="i_sBarCode"></param>
		/// <returns>
		/// null - kod nie został obsłużony<br/>
		/// CMessage_Base.Result - nazwa wiadomości
		/// </returns>
		protected virtual CMessage HandleBarCodeScaner(CUIF_InterfaceCore io_oInterface, string i_sBarCode)
		{
			// HACK: Powinna to być metoda wirtualna abstrakcyjna,
			// ale formularze wprowadzania dokumentów, niepodłączone na PL korzystają już
			// z tego formularza i nie przesłaniają tej metody - Oczywiscie nie mam czasu, żeby
			// przesłaniać ją w tylu klasach
			return null;
		}

		protected override void BeforeFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
			// The pending edit is ended after the base closing logic, even when closing is forced.
			base.BeforeFormClosing(i_oActionParams, io_oInterface, i_bForceClosing);

			CUfxAssert.IsNotNull(io_oInterface);
			IUIF_ValidatingForm oForm = CUIL_ValidatingForm.InterfaceCast_ValidatingForm(io_oInterface);

			oForm.EndCurrentEdit();
		}

		/// <summary>
		/// "API" Można tej metody używać w parametrach do wywołań handerów zadań, aby łatwo móc dostać się do obiektu
		/// </summary>
		/// <param name="i_oInterface"></param>
		/// <returns></returns>
		protected static IUIF_FeatureForm InterfaceCast_FeatureForm(IUIF_InterfaceCore i_oInterface)
		{
			IUIF_FeatureForm oForm = i_oInterface as IUIF_FeatureForm;
			CUfxAssert.IsNotNull(oForm);
			return oForm;
		}

		private CMessage OnScanCodeDetected(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface)
		{
			CUfxAssert.IsNotNull(i_oActionParams);
			CUfxAssert.IsNotNull(io_oInterface);

			string sScanCode = i_oActionParams.p_oParam as string;
			// The assert reports an empty code. In builds where it does not stop execution, the
			// check below still returns null, so the handler never gets an empty code.
			CUfxAssert.StringNotEmpty(sScanCode);

			if (CStringExt.IsNullOrEmpty(sScanCode))
			{
				return null;
			}
			else
			{
				return HandleBarCodeScaner(io_oInterface, sScanCode);
			}
		}

		private void RegisterEvents()
		{
			RegisterEvent(CMessages.nScanCodeDetected, new DTaskHandler(OnScanCodeDetected));
		}

		/// <summary>
		///  Jeżeli zamkniemy formularz main, a nadal jest otwarta kslika, to automatycznie dopasujemy główny formularz
		/// </summary>
		private static void ChildFormClosedPrv(IUI_Form i_oClosedChild, IUIF_InterfaceCore io_oInterface)
		{
			// Only feature forms whose window state is bound to the parent affect the main form.
			IUI_FeatureForm oChild = i_oClosedChild as IUI_FeatureForm;
			if (oChild == null)
			{
				return;
			}

			if (!oChild.p_bBindWindowStateWithParent)
			{
				return;
			}

			CUfxAssert.IsNotNull(io_oInterface);
			IUIF_FeatureForm oForm = InterfaceCast_FeatureForm(io_oInterface);
			oForm.CopyWindowStateFromChild(oChild);
		}

		private IScanCodeMessageFilterParams m_oScanCodeMessageFilterParams;
		private readonly int m_nStartingFormMode = -1;

		#region Messages

		/// <summary>
		/// Klasa z wiadomościami
		/// </summary>
		public new class CMessages : CUIL_ValidatingForm.CMessages
		{
			/// <summary>
			/// This level owns message ids -799 to -700, which must lie below the base class range.
			/// </summary>
			protected new const int def_nMaxMessageId = -700;
			protected new const int def_nMinMessageId = -799;

			public const int nScanCodeDetected = def_nMaxMessageId; // -700

			/// <summary>
			/// Checks that this range sits strictly below the base minimum and that each id falls
			/// inside it. Each new message id needs its own line here.
			/// </summary>
			public static void CheckRange()
			{
				CUfxAssert.Assert(def_nMaxMessageId < CUIL_ValidatingForm.CMessages.def_nMinMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");

				CUfxAssert.Assert(def_nMinMessageId <= nScanCodeDetected && nScanCodeDetected <= def_nMaxMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
			}
		}

		#endregion
	}
}
