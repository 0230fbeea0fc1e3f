/*
 * Adds user-rights handling to the base form: rights are loaded into the form's user context
 * through a user-context source and then passed to a virtual ApplyUserRights, which does nothing
 * unless a subclass overrides it. A reload starts either directly through ReloadUserRights or from
 * a task registered at construction, whose handler runs the same load-then-apply path. Subclasses
 * add message ids to that task. The user context is read lazily from the common form parameters.
 */
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.UserContextForm;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Components.UserContext;
using Telviro.Common.Components.Messages;
using Telviro.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.UserContextForm
{
	public abstract class CUIL_UserContextForm: CUIL_BaseForm
	{
		private readonly CUIT_ReloadUserRightsTask m_oReloadUserRightsTask;
		private CUIS_UserContextSourceBase m_oUserContextSource;
		private IUserContext m_oUserContext;

		protected CUIL_UserContextForm(ICommonFormParamsBase i_oCommonFormParams,
				CUIS_UserContextSourceBase i_oUserContextSource):
			base(i_oCommonFormParams)
		{
			m_oUserContextSource = i_oUserContextSource;

			m_oReloadUserRightsTask = new CUIT_ReloadUserRightsTask(new DTaskHandler(ReloadUserRights));
			RegisterTask(m_oReloadUserRightsTask);
		}

		protected void Ctor_RegisterUserContextSource(CUIS_UserContextSourceBase i_oUserContextSource)
		{
			// Valid only when the constructor was given null, because a second source may not
			// replace the first.
			CUfxAssert.IsNull(m_oUserContextSource);
			CUfxAssert.IsNotNull(i_oUserContextSource);
			m_oUserContextSource = i_oUserContextSource;
		}		

		public void ReloadUserRights(CUIF_InterfaceCore i_oInterface)
		{
			ReloadUserRightsPrv(i_oInterface);
		}

		public void ApplyUserRights(CUIF_InterfaceCore i_oInterface)
		{
			ApplyUserRights(p_oUserContext, i_oInterface);
		}

		public IUserContext p_oUserContext
		{
			get
			{
				// Caches the context on the first successful read. A failed cast returns null
				// without caching, so every later access repeats the cast and the assert.
				if(m_oUserContext == null)
				{
					ICommonFormParams_UserContext oParams = p_oCommonFormParams as ICommonFormParams_UserContext;
					if(oParams == null)
					{
						CUfxAssert.Impossible("p_oCommonFormParams as ICommonFormParams_UserContext == null");
						return null;
					}

					m_oUserContext = oParams.p_oUserContext;
				}
				return m_oUserContext;
			}
		}

		protected void RegisterReloadUserRightsMessage(int i_nMessageId)
		{
			m_oReloadUserRightsTask.RegisterReloadTaskMessageId(i_nMessageId);
		}

		protected virtual void ApplyUserRights(IUserContext i_oUserContext, CUIF_InterfaceCore i_oInterface)
		{}

		/// <summary>
		/// The action parameters are ignored; the handler reloads rights for the current context
		/// and reports no message.
		/// </summary>
		protected  CMessage ReloadUserRights(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
		{
			ReloadUserRightsPrv(p_oUserContext, i_oInterface);
			return null;
		}

		private void ReloadUserRightsPrv(CUIF_InterfaceCore i_oInterface)
		{
			ReloadUserRightsPrv(p_oUserContext, i_oInterface);
		}

		private void ReloadUserRightsPrv(IUserContext io_oUserContext, CUIF_InterfaceCore i_oInterface)
		{
			// Rights are loaded before they are applied, so ApplyUserRights works on the context
			// as just loaded.
			m_oUserContextSource.LoadUserRights(i_oInterface, io_oUserContext);
			ApplyUserRights(io_oUserContext, i_oInterface);
		}

		public class CMessages: CUIL_BaseForm.CMessages
		{
			protected const int def_nMaxMessageId = -100;
			protected const int def_nMinMessageId = -199;

			public static void CheckRange()
			{
				CUfxAssert.Assert(def_nMaxMessageId < CUIL_BaseForm.CMessages.def_nMinMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
				CUfxAssert.Assert(def_nMinMessageId <= def_nMaxMessageId, "Jeśli jest błąd numeracji - ta linia powinna być jako Warning kompilacji");
			}
		}
	}
}
