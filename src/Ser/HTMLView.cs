/*
 * Shows either an HTML file or a literal HTML string in a browser window and lets the page call
 * back into the application for registration. The constructor decides which: a location shaped
 * like a drive path or "/..." is navigated to, anything else is kept in strHtml and written into an
 * about:blank page. wb_DocumentComplete stores the loaded document in doc, writes strHtml when no
 * path was given and copies the page title into the window caption. The form implements
 * IDocHostUIHandler, so the browser asks it for window.external, a PopulateClass2 bound to this
 * form.
 */
namespace Ser
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using AxSHDocVw;
	using mshtml;
	using MsHtmHstInterop;
	using BridaTor;

	//Context Menu!
	//http://msdn.microsoft.com/library/default.asp?url=/workshop/browser/hosting/customizer/overcust/ctxmenus_ovr.asp
	//http://msdn.microsoft.com/library/default.asp?url=/workshop/browser/hosting/webbrowser/bho/custdril.asp

	//The samples provide examples of handling the ShowContextMenu member function 
	//of the Webbrowser Host UI .NET COM object. 
	//After a call to the ShowContextMenu function, the browser will not show its default context menu.

	//http://msdn.microsoft.com/library/default.asp?url=/workshop/browser/hosting/direct_access.asp

	//http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dnwebgen/html/RedirectSubMenu.asp

	//http://www.codeguru.com/cpp_mfc/explorer/webbrowser/article.php/c8815/
	//http://www.webreference.com/js/column21/disabling.html

	public class HTMLView : System.Windows.Forms.Form, MsHtmHstInterop.IDocHostUIHandler
	{
		private AxSHDocVw.AxWebBrowser wb;

		/// <summary>
		/// Set only in wb_DocumentComplete; WriteHTML and DocClear rely on it being assigned.
		/// </summary>
		private mshtml.IHTMLDocument2 doc;
		/// <summary>
		/// Stays empty unless the constructor got a file path, and that emptiness tells
		/// wb_DocumentComplete to write strHtml.
		/// </summary>
		private string pathHtml;
		private string strHtml;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HTMLView(string strHtmlLocation)
		{
			InitializeComponent();

			strHtml = "";
			pathHtml = "";
			// The second and third characters equal to ":\" mark a drive path, and a leading "/" a
			// path under Mono, so "C:\help.html" is navigated to while "<b>x</b>" is written as content.
			if(strHtmlLocation.Trim().Substring(1, 2) == ":\\" || strHtmlLocation[0] == '/')
			{
				pathHtml = strHtmlLocation;
				this.Navigate(pathHtml);//u fajlu se moze podesiti i standardni css
			}
			else
			{
				strHtml = strHtmlLocation;
				this.NavigateAboutBlank();
			}


			//moramo uvesti interfejs da bismo pristupili ICustomDoc funkcije
			ICustomDoc myIcustdoc = (ICustomDoc)this.wb.Document; 
			//implementiramo metod iz interfejsa
			//da bi se prikazao nás prozor, a ne IE
			myIcustdoc.SetUIHandler(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HTMLView));
			this.wb = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.wb)).BeginInit();
			this.SuspendLayout();
			// 
			// wb
			// 
			this.wb.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wb.Enabled = true;
			this.wb.Location = new System.Drawing.Point(0, 0);
			this.wb.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wb.OcxState")));
			this.wb.Size = new System.Drawing.Size(712, 550);
			this.wb.TabIndex = 0;
			this.wb.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.wb_DocumentComplete);
			// 
			// HTMLView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(712, 550);
			this.Controls.Add(this.wb);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HTMLView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.wb)).EndInit();
			this.ResumeLayout(false);
		}

		//podesavanje startne stranice
		private void Navigate(string tmpPathHtml)
		{
			// Flags 0 and an empty target frame, post data and headers make this a plain
			// navigation to the given location.
			object u = 0;
			object s = string.Empty;
			object h = string.Empty;
			object p = string.Empty;
			wb.Navigate(tmpPathHtml,ref u,ref s,ref h,ref p);
		}

		private void NavigateAboutBlank()
		{
			object u = 0;
			object s = string.Empty;
			object h = string.Empty;
			object p = string.Empty;
			wb.Navigate("about:blank",ref u,ref s,ref h,ref p);
		}

		private void WriteHTML(string strHtml)
		{
			IHTMLStyle style = (IHTMLStyle)doc.body.style;

			// DocClear closes and reopens the document, so the writeln replaces the page instead
			// of appending.
			DocClear();
			doc.writeln(strHtml);
		}

		private void DocClear()
		{
			object o=null;
			doc.close();
			doc.open("",o,o,o);
			wb.Refresh();
		}

		private void wb_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			doc = (IHTMLDocument2)this.wb.Document;

			// Writing happens only when no file was given; a loaded file keeps its own content.
			if(pathHtml=="")//par. u konstruktoru je stvarni sadrzaj
				this.WriteHTML(strHtml);

			// The caption follows the page's title element, whether it came from the file or from
			// the written string.
			this.Text = doc.title;
		}

		
		void IDocHostUIHandler.FilterDataObject(MsHtmHstInterop.IDataObject pDO, out MsHtmHstInterop.IDataObject ppDORet) //IDataObject in C#
		{
			ppDORet = null;
		}

		void IDocHostUIHandler.GetDropTarget(MsHtmHstInterop.IDropTarget pDropTarget, out MsHtmHstInterop.IDropTarget ppDropTarget)
		{ // VB.NET Version is incorrect not returning a valid ByRef ppDropTarget
			ppDropTarget = null;
		}
		void IDocHostUIHandler.GetExternal(out object ppDispatch)
		{
			// The returned object is what page script reaches as window.external, so calls from
			// the page land in PopulateClass2.
			ppDispatch = new PopulateClass2(this);//klasa za komunikaciju izmedju Html-a i aplikacije
		}

		void IDocHostUIHandler.GetHostInfo(ref MsHtmHstInterop._DOCHOSTUIINFO pInfo)
		{
		}

		void IDocHostUIHandler.GetOptionKeyPath(out string pchKey, uint dw)
		{// VB.NET Version is incorrect not returning a valid ByRef pchKey
			pchKey = null;
		}

		void IDocHostUIHandler.HideUI()
		{
		}

		void IDocHostUIHandler.OnDocWindowActivate(int fActivate)
		{
		}

		void IDocHostUIHandler.OnFrameWindowActivate(int fActivate)
		{
		}

		void IDocHostUIHandler.ResizeBorder(ref MsHtmHstInterop.tagRECT prcBorder, MsHtmHstInterop.IOleInPlaceUIWindow pUIWindow, int fRameWindow)
		{
		}

		/// <summary>
		/// The thrown COMException passes its HRESULT, here 0 (S_OK, the menu is handled), back to
		/// the browser as this method's result, so no context menu appears.
		/// </summary>
		void IDocHostUIHandler.ShowContextMenu(uint dwID, ref MsHtmHstInterop.tagPOINT ppt, object pcmdtReserved, object pdispReserved)
		{
			//zabraniti desni klik
			throw new COMException("", 0);
		}

		void IDocHostUIHandler.ShowUI(uint dwID, MsHtmHstInterop.IOleInPlaceActiveObject pActiveObject, MsHtmHstInterop.IOleCommandTarget pCommandTarget, MsHtmHstInterop.IOleInPlaceFrame pFrame, MsHtmHstInterop.IOleInPlaceUIWindow pDoc)
		{
		}

		/// <summary>
		/// The thrown COMException passes its HRESULT, here 1, back to the browser as the result
		/// for every key message.
		/// </summary>
		void IDocHostUIHandler.TranslateAccelerator(ref MsHtmHstInterop.tagMSG lpmsg, ref System.Guid pguidCmdGroup, uint nCmdID)
		{
			//zabraniti standardne popup ispise
			throw new COMException("", 1);
		}

		void IDocHostUIHandler.TranslateUrl(uint dwTranslate, ref ushort pchURLIn, System.IntPtr ppchURLOut)
		{
		}

		void IDocHostUIHandler.UpdateUI()
		{
		}

		void IDocHostUIHandler.EnableModeless(int fEnable)
		{
		}
	}

	//klasa za komunikaciju izmedju Html-a i aplikacije
	public class PopulateClass2 : IPopulateWindow
	{
		private HTMLView myOwner;

		public PopulateClass2(HTMLView ownerForm)
		{
			this.myOwner = ownerForm;
		}

		public void PopulateWindow(string itemSelected)
		{
			// Only asks the owner form to repaint.
			this.myOwner.Invalidate();
		}

		public void Metoda(int i)
		{
		}

		/// <summary>
		/// Registers with the string sent by the page, closes this window, then checks IsNKReg to
		/// choose between the thank-you and the failure message.
		/// </summary>
		public void Registracija(string strOdziv)
		{
			nkReg nkr = new nkReg();

			nkr.DoNKReg(strOdziv);
			myOwner.Close();
			if(nkr.IsNKReg()==true)
				MessageBox.Show(nkAppSer.MbRegistracijaHvala,nkAppSer.MbNaslov);
			else
				MessageBox.Show(nkAppSer.MbRegistracijaNista,nkAppSer.MbNaslov);
		}
	}
}
