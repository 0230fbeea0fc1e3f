/*
 * Logs error messages whose text comes from a resource file. Each message id is looked up by a
 * ResourceManager in the given assembly, formatted with the arguments, and passed on to the
 * application log.
 */
using System.Reflection;
using System.Resources;
using Telviro.Interfaces.Common.Base.Utils;

namespace Telviro.Common.Base.Utils
{
	/// <summary>
	/// Zapis do logu aplikacji komunikatów z zasobów (IDS_...)
	/// </summary>
	public class CApplicationLog
	{
		public CApplicationLog(string i_sResourceBaseName, Assembly i_oAssembly, IApplicationLogCore i_oApplicationLogCore, string i_sLayer, string i_sModule)
		{
			m_oResourceManager = new ResourceManager(i_sResourceBaseName, i_oAssembly);
			m_oApplicationLogCore = i_oApplicationLogCore;
			m_sLayer = i_sLayer;
			m_sModule = i_sModule;
		}

		public void LogError(string i_sMessageId, params object[] i_oarrArgs)
		{
			string sText = m_oResourceManager.GetString(i_sMessageId);
			// The layer and module fixed at construction label every entry, so one instance logs
			// for a single layer/module pair.
			m_oApplicationLogCore.LogError(m_sLayer, m_sModule, string.Format(sText, i_oarrArgs));
		}

		private readonly ResourceManager m_oResourceManager;
		private readonly IApplicationLogCore m_oApplicationLogCore;
		private readonly string m_sLayer;
		private readonly string m_sModule;
	}
}
