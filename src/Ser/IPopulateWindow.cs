/*
 * Callback contract that COM clients call through IDispatch late binding to report a selected
 * item.
 */
using System.Runtime.InteropServices;

namespace Ser
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPopulateWindow
	{
		void PopulateWindow(string item);
	}
}
