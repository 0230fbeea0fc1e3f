/*
 * Gives forms a built-in cleanup task: the task's handler casts the interface to the
 * dependent-controls interface and lets it clear its dependent controls for the given action. The
 * constructor ties the task to message id -300 and registers it with the form, so each subclass
 * gets it. Static helpers also fetch the interface's XML form configuration through the same
 * checked cast.
 */
using System.Xml;

using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.ConfigurableForm;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.DependendControlsForm
{
	public abstract class CUIL_DependendControlsForm: CUIL_ConfigurableForm
	{
		private readonly CUIL_DependencyCleanupTask m_oDependencyCleanupTask;

		protected CUIL_DependendControlsForm(
				ICommonFormParamsBase i_oCommonFormParams,
				CUIS_UserContextSourceBase i_oUserContextSource,
				CUIS_ConfigurationSourceBase i_oConfigurationSource):
			base(i_oCommonFormParams, i_oUserContextSource, i_oConfigurationSource)
		{
			// The handler is the static DependencyCleanup, so the task holds no reference to this
			// form instance.
			m_oDependencyCleanupTask = new CUIL_DependencyCleanupTask(new DTaskHandler(DependencyCleanup));
			m_oDependencyCleanupTask.RegisterDependencyCleanupMessageId(CMessages.nDependencyCleanup);
			RegisterTask(m_oDependencyCleanupTask);
		}

		protected static XmlDocument GetXmlFormConfiguration(CUIF_InterfaceCore i_oInterface)
		{
			CUfxAssert.IsNotNull(i_oInterface);

			IUIF_DependendControlsForm oInterface = InterfaceCast_DependendControlsForm(i_oInterface);
			return oInterface.GetXmlFormConfiguration();
		}

		protected static IUIF_DependendControlsForm InterfaceCast_DependendControlsForm(IUIF_InterfaceCore i_oInterface)
		{
			// The as-cast yields null for an interface of another type, which the assert then
			// reports; callers go on to use the result directly.
			IUIF_DependendControlsForm oInterface = i_oInterface as IUIF_DependendControlsForm;
			CUfxAssert.IsNotNull(oInterface);
			return oInterface;
		}

		private static CMessage DependencyCleanup(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
		{
			CUfxAssert.IsNotNull(i_oActionParams);
			CUfxAssert.IsNotNull(i_oInterface);

			IUIF_DependendControlsForm oInterface = InterfaceCast_DependendControlsForm(i_oInterface);
			oInterface.DependencyCleanup(i_oActionParams);
			// The cleanup result is always null, so this task never returns a message.
			return null;
		}

		#region class CMessages
		public class CMessages: CUIL_ConfigurableForm.CMessages
		{
			protected const int def_nMaxMessageId = -300;
			protected const int def_nMinMessageId = -399;

			/// <summary>
			/// Evaluates to -300, the top id of this form's -300 to -399 block.
			/// </summary>
			public const int nDependencyCleanup = def_nMaxMessageId - 0;

			public static void CheckRange()
			{
				CUfxAssert.Assert(def_nMaxMessageId < CUIL_ConfigurableForm.CMessages.def_nMinMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
				// Besides the ordering check against the configurable form's -200 to -299 block,
				// this confirms that nDependencyCleanup falls inside -399 to -300.
				CUfxAssert.Assert(def_nMinMessageId <= nDependencyCleanup && nDependencyCleanup <= def_nMaxMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
			}
		}
		#endregion
	}
}
