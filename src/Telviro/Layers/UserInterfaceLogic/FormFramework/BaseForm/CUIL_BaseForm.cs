/*
 * Base for form logic that reacts to numbered messages. Subclasses register tasks, which are
 * matched by message id in the order they were registered, and events, which allow one handler per
 * id. HandleMessage dispatches each message to them. Closing and child-closed notifications go
 * through virtual hooks that do nothing by default. CMessages is the nested holder for message-id
 * constants, which derived forms extend.
 */
using System.Collections.Generic;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Base.Utils;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Bazowa klasa logiki formularza - zadania i zdarzenia wywoływane wiadomościami
	/// </summary>
	public abstract class CUIL_BaseForm : CDisposableCore
	{
		protected CUIL_BaseForm(ICommonFormParamsBase i_oCommonFormParams)
		{
			m_oCommonFormParams = i_oCommonFormParams;
		}

		protected ICommonFormParamsBase p_oCommonFormParams
		{
			get { return m_oCommonFormParams; }
		}

		protected IApplicationLogCore p_oApplicationLogCore
		{
			get { return m_oCommonFormParams.p_oApplicationLogCore; }
		}

		protected void RegisterTask(CUIT_SimpleTask i_oTask)
		{
			// Tasks are kept in registration order, and HandleMessage scans them in that order.
			m_lstTasks.Add(i_oTask);
		}

		protected void RegisterEvent(int i_nMessageId, DTaskHandler i_delEventHandler)
		{
			// A message id maps to at most one event handler; registering the same id again
			// replaces the earlier handler.
			m_dictEvents[i_nMessageId] = i_delEventHandler;
		}

		/// <summary>
		/// Obsługa wiadomości: zadania w kolejności rejestracji, potem zdarzenie; pierwszy komunikat kończy obsługę
		/// </summary>
		public CMessage HandleMessage(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface)
		{
			// Every task that matches the id runs in turn until one returns a message. That
			// message is returned at once, and the event handler is skipped. For example, if two
			// tasks match id -5, the first returns null and the second a message, only the second
			// task's message comes back. The event handler for the id runs only when all matching
			// tasks return null, and null results when nothing handles the id.
			int nMessageId = i_oActionParams.p_nMessageId;
			foreach (CUIT_SimpleTask oTask in m_lstTasks)
			{
				if (oTask.HasMessageId(nMessageId))
				{
					CMessage oMessage = oTask.Execute(i_oActionParams, io_oInterface);
					if (oMessage != null)
					{
						return oMessage;
					}
				}
			}

			DTaskHandler delEventHandler;
			if (m_dictEvents.TryGetValue(nMessageId, out delEventHandler))
			{
				return delEventHandler(i_oActionParams, io_oInterface);
			}
			return null;
		}

		public virtual void Initialization(CUIF_InterfaceCore io_oInterface)
		{
		}

		public virtual void BeforeShow(CUIF_InterfaceCore io_oInterface)
		{
		}

		public CMessage CloseForm(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
			// BeforeFormClosing always runs first. Only FormClosing's result decides what
			// CloseForm returns.
			BeforeFormClosing(i_oActionParams, io_oInterface, i_bForceClosing);
			return FormClosing(i_oActionParams, io_oInterface, i_bForceClosing);
		}

		public CMessage ChildClosed(IUI_Form i_oClosedChild, CUIF_InterfaceCore io_oInterface)
		{
			return ChildFormClosed(i_oClosedChild, io_oInterface);
		}

		protected virtual void BeforeFormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
		}

		protected virtual CMessage FormClosing(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore io_oInterface, bool i_bForceClosing)
		{
			return null;
		}

		protected virtual CMessage ChildFormClosed(IUI_Form i_oClosedChild, CUIF_InterfaceCore io_oInterface)
		{
			return null;
		}

		public class CMessages
		{
			/// <summary>
			/// The bounds 0 and -99 are protected, so only classes deriving from CMessages can see
			/// them.
			/// </summary>
			protected const int def_nMaxMessageId = 0;
			protected const int def_nMinMessageId = -99;
		}

		private readonly ICommonFormParamsBase m_oCommonFormParams;
		private readonly List<CUIT_SimpleTask> m_lstTasks = new List<CUIT_SimpleTask>();
		private readonly Dictionary<int, DTaskHandler> m_dictEvents = new Dictionary<int, DTaskHandler>();
	}
}
