/*
 * Looks up abbreviations and shows their meanings in an embedded browser that the form drives
 * through its own IDocHostUIHandler. The constructor opens the nkSearchInd data at
 * nkAppSer.FullPathData, starts an about:blank page and installs the form as UI handler.
 * wbAcr_DocumentComplete then stores the document in doc, which every write needs. GetAcrHTML,
 * GetAcrText, lnlOK_LinkClicked and WriteAll fill strHtml or a body string, and WriteBody wraps it
 * with nka.StrHtmlHead and rewrites the whole page. The form is hidden rather than closed, so one
 * instance and its open search index serve every lookup.
 */
namespace Ser
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using MsHtmHstInterop;
	using AxSHDocVw;
	using mshtml;
	using System.Runtime.InteropServices;
	using BridaTor;

	public class ACRView : System.Windows.Forms.Form, IDocHostUIHandler
	{
		private System.Windows.Forms.Label lblAcr;
		private System.Windows.Forms.LinkLabel lnlCancel;
		private System.Windows.Forms.LinkLabel lnlOK;
		private System.Windows.Forms.TextBox txtAcr;
		private System.Windows.Forms.Panel pnlUp;
		private System.Windows.Forms.Panel pnlDown;
		private AxSHDocVw.AxWebBrowser wbAcr;
		private System.Windows.Forms.ToolTip ttAcr;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set only in wbAcr_DocumentComplete, so DocClear and WriteHTML need that event to have
		/// fired before any lookup writes to the page.
		/// </summary>
		private mshtml.IHTMLDocument2 doc;
		private nkSearchInd nksSkr;
		private nkAppSer nka;

		/// <summary>
		/// Last page body produced by a lookup; WriteToDocument shows whatever it holds, so it is
		/// filled before each write.
		/// </summary>
		private string strHtml;
		/// <summary>
		/// Last abbreviation looked up; GetAcrText compares against it to skip a repeated search,
		/// and an empty value stands for the full list or for no lookup yet.
		/// </summary>
		private string Acr;
		/// <summary>
		/// Filled through the out parameter of ExecuteSequenceViaHTML; GetAcrText returns plain
		/// text when it is true and opens the window otherwise.
		/// </summary>
		private bool isFirstAcr;

		//constructor, kreiranje ACRView
		public ACRView(nkAppSer tmpNka)
		{
			InitializeComponent();

			nksSkr = new nkSearchInd(nkAppSer.FullPathData,
				System.IO.FileMode.Open,
				System.IO.FileAccess.Read,
				System.IO.FileShare.Read,
				0,
				nkAppSer.IND_FILE_SKR_I,
				nkAppSer.STEP_OF_IND);

			nka = tmpNka;
			// The navigation is started here so the browser has a Document to cast to ICustomDoc
			// below.
			NavigateAboutBlank();//da se otvori browser

			//moramo uvesti interfejs da bismo pristupili ICustomDoc funkcije
			ICustomDoc myIcustdoc = (ICustomDoc)this.wbAcr.Document; 
			//implementiramo metod iz interfejsa
			//da bi se prikazao nás prozor, a ne IE
			myIcustdoc.SetUIHandler(this);

			this.Text = "";

			// The designer texts of labels and tooltips are converted with GetCirFromYUSCII at
			// runtime, not in InitializeComponent.
			lblAcr.Text = nkChars.GetCirFromYUSCII(lblAcr.Text);
			lnlOK.Text = nkChars.GetCirFromYUSCII(lnlOK.Text);
			lnlCancel.Text = nkChars.GetCirFromYUSCII(lnlCancel.Text);
			ttAcr.SetToolTip(txtAcr, nkChars.GetCirFromYUSCII(ttAcr.GetToolTip(txtAcr)));
			ttAcr.SetToolTip(lnlOK, nkChars.GetCirFromYUSCII(ttAcr.GetToolTip(lnlOK)));
			ttAcr.SetToolTip(lnlCancel, nkChars.GetCirFromYUSCII(ttAcr.GetToolTip(lnlCancel)));

			txtAcr.Text = "";//da trazi sve
			Acr = "";
		}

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

		//prikaziti sve sekvence koje sadrze skracenici
		public void GetAcrHTML(string acr)
		{
			string tmpAcr = acr;
			int i;
			// Cuts at the first comma and trims, so "a, b, c" becomes "a"; input without a comma
			// passes unchanged.
			if((i=tmpAcr.IndexOf(","))>-1)//skracenice su odvojene zarezom
				tmpAcr = tmpAcr.Substring(0,i).Trim();

			strHtml = nksSkr.ExecuteSequenceViaHTML(tmpAcr,1,true,out isFirstAcr,1);
			// An empty search result is replaced by a converted fixed message, so the page never
			// shows an empty body.
			if(strHtml=="")
				strHtml = nkChars.GetCirFromYUSCII("<Nema zna~ewa>");
			strHtml = "<body bgcolor=silver>"+strHtml+" </body>";
			Acr = tmpAcr;

			this.WriteToDocument(tmpAcr);

			txtAcr.Text = tmpAcr;
			this.Show();
		}

		//vraca tekst skracenice; ako ima vise znacenja prikazuje se prozor
		public string GetAcrText(string tmpAcr)
		{
			IHTMLDocument2 localDoc = new mshtml.HTMLDocumentClass();
			// A repeated or empty abbreviation reuses the previous, already wrapped strHtml instead
			// of searching again.
			if(tmpAcr != Acr && tmpAcr != "")
			{
				strHtml = nksSkr.ExecuteSequenceViaHTML(tmpAcr,1,true,out isFirstAcr,1);
				if(strHtml=="")
					strHtml = nkChars.GetCirFromYUSCII("<Nema zna~ewa>");
				strHtml = "<body bgcolor=silver>"+strHtml+" </body>";
			}

			// localDoc is a detached document used only to turn the HTML into plain text through
			// body.innerText, so the markup is dropped, the trimmed words are returned and the
			// window stays hidden.
			if(isFirstAcr)//prva povratna vrednost - sadrzaj se vraca kao tekst
			{
				this.Hide();
				Acr = tmpAcr;
				localDoc.write(strHtml);
				return localDoc.body.innerText.Trim();
			}
			// Otherwise the window is shown with all meanings and the caller receives only a
			// converted fixed marker string instead of the text.
			if(tmpAcr != Acr && tmpAcr != "")
			{
				Acr = tmpAcr;
				this.WriteToDocument(tmpAcr);
			}
			Acr = tmpAcr;
			txtAcr.Text = tmpAcr;
			this.Show();
			return nkChars.GetCirFromYUSCII("<Vi{e zna~ewa>");
		}

		private void WriteAboutBlank()
		{
			WriteBody("<body> </body>");
		}

		//prikazivanje proizvoljnog html-a
		//unutar tela dokumenta.
		private void WriteBody(string strHtmlBody)
		{
			// Every page gets nka.StrHtmlHead, so whatever head nka supplies applies to all
			// lookups alike.
			WriteHTML("<html>" + nka.StrHtmlHead + strHtmlBody +  "</html>");
		}

		private void WriteHTML(string strHtml)
		{
			DocClear();
			doc.writeln(strHtml);
		}

		private void DocClear()
		{
			object o=null;
			// Closing and reopening the document discards its content, so the following writeln
			// replaces the page instead of appending to it.
			doc.close();
			doc.open("",o,o,o);
			wbAcr.Refresh();
		}

		//podesavanje startne stranice
		public void NavigateAboutBlank()
		{
			object u = 0;
			object s = string.Empty;
			object h = string.Empty;
			object p = string.Empty;
			wbAcr.Navigate("about:blank",ref u,ref s,ref h,ref p);
		}
		
		//write content to Document
		public void WriteToDocument(string acr)
		{
			// Writes the strHtml field, not its argument, so callers set strHtml before calling.
			WriteBody(strHtml);
		}

		//write all acr
		public void WriteAll()
		{
			// Clearing Acr makes the next GetAcrText with any abbreviation search anew instead of
			// reusing the full-list HTML.
			Acr = "";//da pripazimo i na situaciju unenog nepostojeceg+postojeceg
			txtAcr.Text = "";//da trazi sve
			// The full list from nka.Acr is written as it stands, without the silver body wrapper
			// the single lookups add.
			this.WriteBody(nka.Acr);

			this.Show();
		}

		private void wbAcr_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			// The document object is taken from the browser each time a load completes, then reset
			// to an empty body.
			doc = (IHTMLDocument2)this.wbAcr.Document;//one per one
			this.WriteAboutBlank();
		}

		private void lnlCancel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.Hide();
		}

		private void lnlOK_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Acr = txtAcr.Text.Trim();
			// An empty box lists all abbreviations from nka.Acr; isFirstAcr then keeps its value
			// from the last search.
			if(Acr=="")
			{//trazi se sve
				strHtml = nka.Acr;
			}
			else
			{//neka skracenica
				strHtml = nksSkr.ExecuteSequenceViaHTML(Acr,1,true,out isFirstAcr,1);
			}
			if(strHtml=="")
				strHtml = nkChars.GetCirFromYUSCII("<Nema zna~ewa>");
			strHtml = "<body bgcolor=silver>" + strHtml + " </body>";
			this.WriteToDocument(Acr);
		}

		private void ACRView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the form, browser and open search index alive; every Close,
			// including the one in PopulateClass3.Registracija, only hides it.
			e.Cancel = true;
			this.Hide();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ACRView));
			this.pnlUp = new System.Windows.Forms.Panel();
			this.lblAcr = new System.Windows.Forms.Label();
			this.lnlCancel = new System.Windows.Forms.LinkLabel();
			this.lnlOK = new System.Windows.Forms.LinkLabel();
			this.txtAcr = new System.Windows.Forms.TextBox();
			this.pnlDown = new System.Windows.Forms.Panel();
			this.wbAcr = new AxSHDocVw.AxWebBrowser();
			this.ttAcr = new System.Windows.Forms.ToolTip(this.components);
			this.pnlUp.SuspendLayout();
			this.pnlDown.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wbAcr)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlUp
			// 
			this.pnlUp.Controls.Add(this.lblAcr);
			this.pnlUp.Controls.Add(this.lnlCancel);
			this.pnlUp.Controls.Add(this.lnlOK);
			this.pnlUp.Controls.Add(this.txtAcr);
			this.pnlUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlUp.Location = new System.Drawing.Point(0, 0);
			this.pnlUp.Name = "pnlUp";
			this.pnlUp.Size = new System.Drawing.Size(544, 40);
			this.pnlUp.TabIndex = 0;
			// 
			// lblAcr
			// 
			this.lblAcr.Font = new System.Drawing.Font("RSANU2", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAcr.Location = new System.Drawing.Point(8, 8);
			this.lblAcr.Name = "lblAcr";
			this.lblAcr.Size = new System.Drawing.Size(160, 25);
			this.lblAcr.TabIndex = 7;
			this.lblAcr.Text = "Unesite skra}enicu: ";
			// 
			// lnlCancel
			// 
			this.lnlCancel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lnlCancel.Font = new System.Drawing.Font("RSANU2", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lnlCancel.Location = new System.Drawing.Point(432, 8);
			this.lnlCancel.Name = "lnlCancel";
			this.lnlCancel.Size = new System.Drawing.Size(96, 25);
			this.lnlCancel.TabIndex = 6;
			this.lnlCancel.TabStop = true;
			this.lnlCancel.Text = "Sakrij";
			this.lnlCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ttAcr.SetToolTip(this.lnlCancel, "Ga{ewe prozora");
			this.lnlCancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnlCancel_LinkClicked);
			// 
			// lnlOK
			// 
			this.lnlOK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lnlOK.Font = new System.Drawing.Font("RSANU2", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lnlOK.Location = new System.Drawing.Point(328, 8);
			this.lnlOK.Name = "lnlOK";
			this.lnlOK.Size = new System.Drawing.Size(96, 25);
			this.lnlOK.TabIndex = 5;
			this.lnlOK.TabStop = true;
			this.lnlOK.Text = "Tra`i";
			this.lnlOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ttAcr.SetToolTip(this.lnlOK, "Pretraga skra}enica");
			this.lnlOK.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnlOK_LinkClicked);
			// 
			// txtAcr
			// 
			this.txtAcr.Font = new System.Drawing.Font("RSANU2", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtAcr.Location = new System.Drawing.Point(168, 8);
			this.txtAcr.Name = "txtAcr";
			this.txtAcr.Size = new System.Drawing.Size(144, 25);
			this.txtAcr.TabIndex = 4;
			this.txtAcr.Text = "";
			this.ttAcr.SetToolTip(this.txtAcr, "Unesite skra}enicu za pretra`ivawe (prazno za sve skra}enice)");
			// 
			// pnlDown
			// 
			this.pnlDown.Controls.Add(this.wbAcr);
			this.pnlDown.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDown.Location = new System.Drawing.Point(0, 40);
			this.pnlDown.Name = "pnlDown";
			this.pnlDown.Size = new System.Drawing.Size(544, 134);
			this.pnlDown.TabIndex = 1;
			// 
			// wbAcr
			// 
			this.wbAcr.ContainingControl = this;
			this.wbAcr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wbAcr.Enabled = true;
			this.wbAcr.Location = new System.Drawing.Point(0, 0);
			this.wbAcr.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wbAcr.OcxState")));
			this.wbAcr.Size = new System.Drawing.Size(544, 134);
			this.wbAcr.TabIndex = 0;
			this.wbAcr.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.wbAcr_DocumentComplete);
			// 
			// ACRView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 174);
			this.Controls.Add(this.pnlDown);
			this.Controls.Add(this.pnlUp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(800, 600);
			this.MinimumSize = new System.Drawing.Size(552, 200);
			this.Name = "ACRView";
			this.Text = "Skra}enice - pretra`ivawe";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ACRView_Closing);
			this.pnlUp.ResumeLayout(false);
			this.pnlDown.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wbAcr)).EndInit();
			this.ResumeLayout(false);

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
			// the page land in PopulateClass3.
			ppDispatch = new PopulateClass3(this);//klasa za komunikaciju izmedju Html-a i aplikacije
		}

		/// <summary>
		/// Returning without changes hands the browser S_OK and the host info as it came in; the
		/// other empty members below return S_OK the same way.
		/// </summary>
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
		/// The thrown COMException passes its HRESULT, here 0, back to the browser as this method's
		/// result.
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
	public class PopulateClass3 : IPopulateWindow
	{
		private ACRView myOwner;

		public PopulateClass3(ACRView ownerForm)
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
		/// Registers with the string sent by the page, then closes the owner, which ACRView_Closing
		/// turns into a hide, then checks IsNKReg to choose between the thank-you and the failure message.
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
