using System;

namespace Telviro.Common.Base.CoreUtils
{
	/// <summary>
	/// Bazowa klasa obiektów zwalnianych przez Dispose
	/// </summary>
	public abstract class CDisposableCore : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool i_bDisposing)
		{
		}
	}
}
