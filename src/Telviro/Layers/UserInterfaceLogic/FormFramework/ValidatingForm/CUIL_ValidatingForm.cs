
/*
 * Adds a validation pipeline to the dictionary form, run as a task bound to the nValidateForm
 * message. Validation runs four steps in order: BeforeValidation, which by default ends the
 * current edit; control validation for the triggering message ID; the overridable ValidateForm;
 * and AfterValidation. The first step that returns a message stops the chain, and that message is
 * returned. After any outcome the form is asked to check control errors, and ResetValidation
 * clears control state before the derived form-level reset.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm
{
    public abstract class CUIL_ValidatingForm : CUIL_DictionaryForm
    {
        /// <summary>
        /// Message IDs of this layer take the block from -699 to -600, below the dictionary layer's
        /// block.
        /// </summary>
        public class CMessages : CUIL_DictionaryForm.CMessages
        {
            protected new const int def_nMaxMessageId = -600;
            protected new const int def_nMinMessageId = -699;

            public const int nValidateForm = def_nMaxMessageId;

            /// <summary>
            /// Asserts that -600 is below the parent's minimum and that nValidateForm lies within
            /// -699..-600.
            /// </summary>
            public static void CheckRange()
            {
                bool bError = def_nMaxMessageId >= CUIL_DictionaryForm.CMessages.def_nMinMessageId;
                CUfxAssert.Assert(!bError, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
                bError = !(def_nMinMessageId <= nValidateForm && nValidateForm <= def_nMaxMessageId);
                CUfxAssert.Assert(!bError, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
            }
        }

        private readonly CUIT_ValidateTask m_oValidateTask;

        protected CUIL_ValidatingForm(
            ICommonFormParamsBase i_oCommonFormParams,
            CUIS_UserContextSourceBase i_oUserContextSource,
            CUIS_ConfigurationSourceBase i_oConfigurationSource,
            CUIS_FieldsConfigurationSourceBase i_oFieldsConfigurationSource,
            bool i_bReloadDictionaryDefinitions,
            bool i_bUseDictionaryDescriptionCache,
            CUIS_DictionarySourceBase i_oDictionarySource
            )
            : base(i_oCommonFormParams, i_oUserContextSource, i_oConfigurationSource, i_oFieldsConfigurationSource, i_bReloadDictionaryDefinitions, i_bUseDictionaryDescriptionCache, i_oDictionarySource)
        {
            m_oValidateTask = new CUIT_ValidateTask(Validation);

            m_oValidateTask.RegisterValidateMessageId(CMessages.nValidateForm);
            RegisterTask(m_oValidateTask);
        }

        /// <summary>
        /// Form-level validation step that runs only after control validation passes; returning a
        /// non-null message stops the chain and skips AfterValidation.
        /// </summary>
        protected virtual CMessage ValidateForm(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            // implementacja w klasie pochodnej
            return null;
        }

        protected virtual void ResetFormValidation(CUIF_InterfaceCore i_oInterface)
        {
            // implementacja w klasie pochodnej
        }

        /// <summary>
        /// Lets further message IDs trigger the same validation task, in addition to nValidateForm.
        /// </summary>
        public void RegisterValidateMessageId(int i_nMessageId)
        {
            m_oValidateTask.RegisterValidateMessageId(i_nMessageId);
        }

        // przed walidacją
        protected virtual CMessage BeforeValidation(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            CUfxAssert.IsNotNull(i_oInterface);

            IUIF_ValidatingForm oIntrf = InterfaceCast_ValidatingForm(i_oInterface);
            oIntrf.EndCurrentEdit();

            return null;
        }

        // po validacji
        protected virtual CMessage AfterValidation(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            return null;
        }

        protected CMessage Validation(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
        {
            CUfxAssert.IsNotNull(i_oActionParams);
            CUfxAssert.IsNotNull(i_oInterface);

            IUIF_ValidatingForm oIntrf = InterfaceCast_ValidatingForm(i_oInterface);

            bool bContinue = true;

            CMessage oMessage = BeforeValidation(i_oActionParams, i_oInterface);
            if (oMessage != null)
                bContinue = false;

            if (bContinue == true)
            {
                oMessage = oIntrf.ValidateControls(i_oActionParams.p_nMessageId);
                if (oMessage != null)
                    bContinue = false;

                if (bContinue == true)
                {
                    oMessage = ValidateForm(i_oActionParams, i_oInterface);
                    if (oMessage != null)
                        bContinue = false;

                    if (bContinue == true)
                        oMessage = AfterValidation(i_oActionParams, i_oInterface);
                }
            }

            // Runs even when an earlier step stopped the chain, so the form always refreshes the
            // error state of its controls.
            oIntrf.CheckControlsErrorsAfterValidation();

            return oMessage;
        }

        protected void ResetValidation(CUIF_InterfaceCore i_oInterface)
        {
            CUfxAssert.IsNotNull(i_oInterface);

            IUIF_ValidatingForm oIntrf = InterfaceCast_ValidatingForm(i_oInterface);
            oIntrf.ResetControlsValidation();

            ResetFormValidation(i_oInterface);
        }

        protected static IUIF_ValidatingForm InterfaceCast_ValidatingForm(IUIF_InterfaceCore i_oInterface)
        {
            IUIF_ValidatingForm oIntrf = i_oInterface as IUIF_ValidatingForm;
            CUfxAssert.IsNotNull(oIntrf);
            return oIntrf;
        }
    }
}
