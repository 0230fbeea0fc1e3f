/*
 * Contracts for feature forms. The view changes form mode, switches control groups and copies
 * window state from a closed child; a form exposes a window-state flag.
 */
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.FeatureForm
{
	public interface IUIF_FeatureForm
	{
		void ChangeFormMode( int i_nModeId );

		void SwitchControlsGroup( int i_nSwitchingFamilyId, int i_nControlsGroupId, bool i_bOptimizedSwitching );

		void CopyWindowStateFromChild( IUI_FeatureForm i_oClosedChildForm );
	}

	public interface IUI_FeatureForm : IUI_Form
	{
		bool p_bBindWindowStateWithParent { get; }
	}
}
