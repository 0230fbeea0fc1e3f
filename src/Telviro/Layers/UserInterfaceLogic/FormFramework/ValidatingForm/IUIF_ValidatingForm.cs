/*
 * Contract for validating a form's controls, clearing their validation state and ending the
 * current edit.
 */
using Telviro.Common.Components.Messages;

namespace Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm
{
	public interface IUIF_ValidatingForm
	{
		CMessage ValidateControls( int i_nValidatingMessageId );
		void CheckControlsErrorsAfterValidation();
		void ResetControlsValidation();
		void EndCurrentEdit();
	}
}
