/*
 * Form parameters that also provide the shared dictionary description cache.
 */
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	public interface ICommonFormParams_Dictionary : ICommonFormParamsBase
	{
		IDictionaryDescriptionCacheContainer GetDescriptionCache();
	}
}
