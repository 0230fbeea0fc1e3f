/*
 * Base for user processes that hold an application log. The log can come from the constructor or
 * be set later once with Ctor_SetApplicationLogCore. The getter traces an error through CUfxAssert
 * when no log is set, but still returns whatever it holds.
 */
using Telviro.Common.Base.CoreUtils;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Common.Layers.UserProcess.Base
{
	/// <summary>
	/// Bazowa klasa procesu użytkownika
	/// </summary>
	public class CUPC_Core
	{
		public CUPC_Core(IApplicationLogCore i_oApplicationLogCore)
		{
			m_oApplicationLogCore = i_oApplicationLogCore;
		}

		public CUPC_Core()
		{
		}

		public void Ctor_SetApplicationLogCore(IApplicationLogCore i_oApplicationLogCore)
		{
			CUfxAssert.IsNotNull(i_oApplicationLogCore);

			// Only the first non-null log is kept; later calls leave it unchanged, even when they
			// pass a different log.
			if (m_oApplicationLogCore == null)
			{
				m_oApplicationLogCore = i_oApplicationLogCore;
			}
		}

		protected IApplicationLogCore p_oApplicationLogCore
		{
			get
			{
				CUfxAssert.IsNotNull(m_oApplicationLogCore);
				return m_oApplicationLogCore;
			}
		}

		private IApplicationLogCore m_oApplicationLogCore;
	}
}
