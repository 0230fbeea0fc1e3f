/*
 * Form parameters that also expose a user context.
 */
using Telviro.Interfaces.Common.Components.UserContext;
using Telviro.Interfaces.Common.Layers.UserInterfaceLogic.BaseForm;

namespace Telviro.Interfaces.Common.Layers.UserInterfaceLogic.UserContextForm
{
	public interface ICommonFormParams_UserContext : ICommonFormParamsBase
	{
		IUserContext p_oUserContext { get; }
	}
}
