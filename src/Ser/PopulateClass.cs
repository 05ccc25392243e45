/*
 * Forwards each reported selection to the owner, which only repaints; the selected item text is
 * ignored.
 */
using System.Windows.Forms;

namespace Ser
{
	public class PopulateClass : IPopulateWindow
	{
		
		private CSer myOwner;

		public PopulateClass(CSer ownerForm)
		{
			myOwner = ownerForm;
		}

		public void PopulateWindow(string itemSelected)
		{
			myOwner.Invalidate();
		}

		public void Metoda(int i)
		{
		}
	}

	
}
