/*
 * Stand-in for AxSHDocVw, the Windows Forms wrapper of Internet Explorer's WebBrowser control,
 * which no package serves and no COM runs here. Navigate loads about:blank or the file at the
 * location (a drive letter stands for /) into the control's document and raises DocumentComplete;
 * the control paints the text of the document's body.
 */
namespace AxSHDocVw
{
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private mshtml.HTMLDocumentClass document = new mshtml.HTMLDocumentClass();

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		public AxHost.State OcxState;
		public ContainerControl ContainingControl;

		public AxWebBrowser()
		{
			document.owner = this;
			BackColor = System.Drawing.SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public object Document
		{
			get { return document; }
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			string path = URL.Length > 1 && URL[1] == ':' ? URL.Substring(2).Replace('\\', '/') : URL;
			document.open("", null, null, null);
			if(URL != "about:blank")
				document.write(File.ReadAllText(path));
			if(DocumentComplete != null)
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(document, URL));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			TextRenderer.DrawText(e.Graphics, document.body.innerText, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
