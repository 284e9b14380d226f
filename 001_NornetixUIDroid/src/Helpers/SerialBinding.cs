using System;

using System.Reactive.Disposables;


namespace Nornetix.UI.Droid.Helpers
{
	//helper class, allow binding/destroy in codebehind on each viewbinding instance
	public class SerialBinding
	{

		/// <summary>
		/// Disposes the previous binding when the new one is assigned, so only the latest stays
		/// active.
		/// </summary>
		public IDisposable Set(Func<IDisposable> bind)
		{
			return serial.Disposable = bind();
		}

		readonly SerialDisposable serial = new SerialDisposable();
	}
}
