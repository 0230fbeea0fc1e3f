/*
 * Base for form data sources. It keeps the application log and the multi-language flag given at
 * construction, and exposes them read-only to subclasses.
 */
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Common.Layers.UserInterfaceLogic.BaseForm
{
	/// <summary>
	/// Bazowa klasa źródeł danych formularza
	/// </summary>
	public abstract class CUIS_Base
	{
		protected CUIS_Base(IApplicationLogCore i_oApplicationLogCore, bool i_bMultiLanguageDB)
		{
			m_oApplicationLogCore = i_oApplicationLogCore;
			m_bMultiLanguageDB = i_bMultiLanguageDB;
		}

		protected IApplicationLogCore p_oApplicationLogCore
		{
			get { return m_oApplicationLogCore; }
		}

		protected bool p_bMultiLanguageDB
		{
			get { return m_bMultiLanguageDB; }
		}

		private readonly IApplicationLogCore m_oApplicationLogCore;
		private readonly bool m_bMultiLanguageDB;
	}
}
