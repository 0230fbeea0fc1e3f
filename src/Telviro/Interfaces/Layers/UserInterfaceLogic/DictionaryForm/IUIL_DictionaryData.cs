/*
 * Marker interfaces that bring the dictionary data contracts into this layer.
 */
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.DictionaryForm
{
	public interface IUIL_DictionaryDataCore : IDictionaryDataCore
	{
	}

	public interface IUIL_DictionaryData : IUIL_DictionaryDataCore, IDictionaryData
	{
	}
}
