/*
 * A form task that wraps one handler delegate together with a list of message ids that trigger it.
 * The list starts empty and grows only through the protected AppendMessageId, so a task never
 * matches any message until a subclass adds ids. CUIL_BaseForm checks HasMessageId and then calls
 * Execute.
 */
using System.Collections.Generic;
using Telviro.Common.Components.Messages;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Zadanie formularza wykonywane dla zarejestrowanych identyfikatorów wiadomości
	/// </summary>
	public class CUIT_SimpleTask
	{
		public CUIT_SimpleTask(string i_sTaskId, DTaskHandler i_delTaskHandler)
		{
			m_sTaskId = i_sTaskId;
			m_delTaskHandler = i_delTaskHandler;
		}

		public string p_sTaskId
		{
			get { return m_sTaskId; }
		}

		protected void AppendMessageId(int i_nMessageId)
		{
			m_lstMessageIds.Add(i_nMessageId);
		}

		internal bool HasMessageId(int i_nMessageId)
		{
			// A linear Contains search, so appending the same id twice changes nothing about
			// matching.
			return m_lstMessageIds.Contains(i_nMessageId);
		}

		internal CMessage Execute(CUIF_ActionParams i_oActionParams, CUIF_InterfaceCore i_oInterface)
		{
			return m_delTaskHandler(i_oActionParams, i_oInterface);
		}

		private readonly string m_sTaskId;
		private readonly DTaskHandler m_delTaskHandler;
		private readonly List<int> m_lstMessageIds = new List<int>();
	}
}
