/*
 * A simple task with a fixed id, built around a supplied handler, whose one addition is a method
 * that appends a message id to the base task's ids.
 */
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm
{
	class CUIL_DependencyCleanupTask: CUIT_SimpleTask
	{
		public const string def_sTaskId = "UIL_DependendControlsForm.CUIL_DependencyCleanupTask";

		public CUIL_DependencyCleanupTask(DTaskHandler i_delTaskHandler)
			: base(def_sTaskId, i_delTaskHandler)
		{}

		public void RegisterDependencyCleanupMessageId(int i_nMessageId)
		{
			AppendMessageId(i_nMessageId);
		}
	}
}
