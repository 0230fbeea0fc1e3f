using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Base.CoreUtils;



namespace Telviro.Common.Layers.UserInterfaceLogic.ValidatingForm
{
/// <summary> Klasa reprezentująca zadanie walidacji i raportowania bledow walidacji. </summary>
internal class CUIT_ValidateTask: CUIT_SimpleTask
{
	//
	// Constatnts
	//

	public const string	def_sTaskId = "UIL_ValidatingForm.CUIT_ValidateTask";


	//
	// Contructors
	//

	public CUIT_ValidateTask(DTaskHandler i_delTaskHandler): base(def_sTaskId, i_delTaskHandler)
	{}


	//
	// Publiczny interfejs
	//

	public void
	RegisterValidateMessageId(int i_nMessageId)
	{
		// Several message ids can start validation. The form registers nValidateForm and callers
		// may add more.
		AppendMessageId(i_nMessageId);
	}
}
}
