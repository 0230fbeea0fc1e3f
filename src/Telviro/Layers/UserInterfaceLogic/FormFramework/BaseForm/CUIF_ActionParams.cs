/*
 * An immutable message for a form: a message id, plus an optional sender, event args and free
 * parameter. All four are set once in the constructor and only read afterwards.
 */
using System;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Parametry wiadomości przekazywanej do formularza
	/// </summary>
	public class CUIF_ActionParams
	{
		public CUIF_ActionParams(int i_nMessageId, object i_oSender, EventArgs i_oEventArgs, object i_oParam)
		{
			m_nMessageId = i_nMessageId;
			m_oSender = i_oSender;
			m_oEventArgs = i_oEventArgs;
			m_oParam = i_oParam;
		}

		public int p_nMessageId
		{
			get { return m_nMessageId; }
		}

		public object p_oSender
		{
			get { return m_oSender; }
		}

		public EventArgs p_oEventArgs
		{
			get { return m_oEventArgs; }
		}

		public object p_oParam
		{
			get { return m_oParam; }
		}

		private readonly int m_nMessageId;
		private readonly object m_oSender;
		private readonly EventArgs m_oEventArgs;
		private readonly object m_oParam;
	}
}
