/*
 * A process-layer base that adds nothing to its parent: both constructors, with an application log
 * or without one, pass straight to the matching base constructor.
 */
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Common.Layers.UserProcess.Base;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DataSetForm
{
	public class CUPC_Base: CUPC_Core
	{
		public CUPC_Base(IApplicationLogCore i_oApplicationLogCore):
			base(i_oApplicationLogCore)
		{}

		public CUPC_Base():
			base()
		{}
	}
}
