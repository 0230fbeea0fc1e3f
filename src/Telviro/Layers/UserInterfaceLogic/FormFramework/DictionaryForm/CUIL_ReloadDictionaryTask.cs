using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	/// <summary>
	/// Zadanie które służy do odświeżania danych formularzy gdy zostanie wystawiona (hendllowana) przez jakiś inny formularz
	/// wiadomość odświeżania danych słownika
	/// </summary>
	internal class CUIL_ReloadDictionaryTask : CUIT_SimpleTask
	{
		public const string def_sTaskId = "UIL_DictionaryForm.CUIL_ReloadDictionaryTask";

		public CUIL_ReloadDictionaryTask(DTaskHandler i_delTaskHandler)
			: base(def_sTaskId, i_delTaskHandler)
		{
		}

		/// <summary>
		/// Each call adds one more message id that triggers this task's handler.
		/// </summary>
		public void RegisterReloadDictionaryMessageId(int i_nMessageId)
		{
			base.AppendMessageId(i_nMessageId);
		}
	}
}
