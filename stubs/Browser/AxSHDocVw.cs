/*
 * Stand-in for AxSHDocVw, the Windows Forms wrapper of Internet Explorer's WebBrowser control,
 * which no package serves and no COM runs here. Navigate loads about:blank or the file at the
 * location (a drive letter stands for /) into the control's document and raises DocumentComplete;
 * the control paints the text of the document's body, with the document's inputs as TextBoxes and
 * its buttons as Buttons in a row below it. A button's onclick runs through Jint, with
 * window.external from the UI handler's GetExternal and document.getElementById(id).value from
 * the input's TextBox.
 */
namespace AxSHDocVw
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Net;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using Jint;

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
		private FlowLayoutPanel pnlForm = new FlowLayoutPanel();
		private Dictionary<string, TextBox> inputs = new Dictionary<string, TextBox>();

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		public AxHost.State OcxState;
		public ContainerControl ContainingControl;

		public AxWebBrowser()
		{
			document.owner = this;
			BackColor = System.Drawing.SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw, true);
			pnlForm.Dock = DockStyle.Bottom;
			pnlForm.AutoSize = true;
			Controls.Add(pnlForm);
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

		/// <summary>
		/// Called by the document on every change: repaints and makes its inputs and buttons anew.
		/// </summary>
		internal void DocumentChanged()
		{
			Invalidate();
			pnlForm.Controls.Clear();
			inputs.Clear();
			foreach(Match m in Regex.Matches(document.Html, @"<input\b[^>]*\bid=""([^""]*)""[^>]*>|<button\b[^>]*\bonclick=""([^""]*)""[^>]*>(.*?)</button\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
			{
				if(m.Groups[1].Success)
				{
					TextBox txt = new TextBox();
					inputs[m.Groups[1].Value] = txt;
					pnlForm.Controls.Add(txt);
				}
				else
				{
					Button btn = new Button();
					string script = WebUtility.HtmlDecode(m.Groups[2].Value);
					btn.Text = WebUtility.HtmlDecode(m.Groups[3].Value);
					btn.AutoSize = true;
					btn.Click += delegate { RunScript(script); };
					pnlForm.Controls.Add(btn);
				}
			}
		}

		private void RunScript(string script)
		{
			object external;
			document.uiHandler.GetExternal(out external);
			Engine js = new Engine();
			js.SetValue("external", external);
			js.SetValue("value", new Func<string, string>(id => inputs[id].Text));
			js.Execute("var window = { external: external }, document = { getElementById: function(id) { return { value: value(id) }; } };");
			js.Execute(script);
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
