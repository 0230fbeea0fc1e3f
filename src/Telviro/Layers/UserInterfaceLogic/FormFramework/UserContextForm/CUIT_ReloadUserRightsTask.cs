/*
 * Simple task with one fixed id that runs the handler given to its constructor. Further message
 * ids are appended to the task through the base class.
 */
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.UserContextForm
{
	/// <summary>
	/// Zadanie przeładowania praw dostępu
	/// </summary>
	internal class CUIT_ReloadUserRightsTask : CUIT_SimpleTask
	{
		/// <summary>
		/// Every instance shares this id.
		/// </summary>
		public const string def_sTaskId = "UIL_UserContextForm.CUIT_ReloadUserRightsTask";

		public CUIT_ReloadUserRightsTask( DTaskHandler i_delTaskHandler )
			: base( def_sTaskId, i_delTaskHandler )
		{
		}

		public void RegisterReloadTaskMessageId( int i_nMessageId )
		{
			AppendMessageId( i_nMessageId );
		}
	}
}
