/*
 * The program's main window and its start. Main checks the data store and the trial, then runs
 * the window. The window searches the main index by a word's beginning or the reverse index by
 * its ending into lsbRezultat, pages on through the "... VVV ..." marker, shows a chosen entry in
 * wb, opens the abbreviations, the store pages, the registration page and the help pages from its
 * menu, and keeps the font size option.
 */
namespace Ser
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using AxSHDocVw;
	using mshtml;
	using MsHtmHstInterop;
	using BridaTor;

	/// <summary>
	/// Registered as its own browser's UI handler in the constructor, so the browser calls the
	/// IDocHostUIHandler members at the end of this class.
	/// </summary>
	public class CSer : System.Windows.Forms.Form, IDocHostUIHandler
	{
		/// <summary>
		/// Passed as the last argument to both Execute and ExecuteSequence, so a first search and
		/// each page opened through the marker get the same value.
		/// </summary>
		private const int FLOW = 25;

		/// <summary>
		/// Added in this order under mnuStrane, so each item's Index is its position here and
		/// Strana maps it back to a page: 20 names for cases 0 to 18 and the default, which takes
		/// the last.
		/// </summary>
		private static readonly string[] STRANE = {
			"Autor", "Informacije", "Naslovna strana", "Razvoj", "Apel", "Autor RMS", "Autori SANU",
			"Istorijat", "Podaci", "Zahvalnica", "Dizajn", "Prilog 1", "Prilog 2", "Prilog 3", "Prilog 4",
			"Ekran", "Mi{qewa", "Prodaja", "Plaketa", "Posledwa strana" };

		private System.Windows.Forms.MainMenu mnuGlavni;
		private System.Windows.Forms.MenuItem mnuSkracenice;
		private System.Windows.Forms.MenuItem mnuStrane;
		private System.Windows.Forms.MenuItem mnuRegistracija;
		private System.Windows.Forms.MenuItem mnuOpcije;
		private System.Windows.Forms.MenuItem mnuVeciFont;
		private System.Windows.Forms.MenuItem mnuManjiFont;
		private System.Windows.Forms.MenuItem mnuPocetneOpcije;
		private System.Windows.Forms.MenuItem mnuPomoc;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpEn;
		private System.Windows.Forms.MenuItem mnuCirstat;
		private System.Windows.Forms.MenuItem mnuCirstatEn;
		private System.Windows.Forms.Panel pnlUp;
		private System.Windows.Forms.Label lblRec;
		private System.Windows.Forms.TextBox txtRec;
		private System.Windows.Forms.LinkLabel lnlTrazi;
		private System.Windows.Forms.RadioButton rbPocetak;
		private System.Windows.Forms.RadioButton rbKraj;
		private System.Windows.Forms.ListBox lsbRezultat;
		private System.Windows.Forms.StatusBar sbStatus;
		private AxSHDocVw.AxWebBrowser wb;

		/// <summary>
		/// Set on each DocumentComplete of wb and used to rewrite the entry view, so an entry can
		/// be shown only after a navigation has completed.
		/// </summary>
		private mshtml.IHTMLDocument2 doc;
		private nkSearchInd nks;
		private nkReg nkr;
		private nkAppSer nka;
		private nkOptions nko;
		private ACRView acr;

		/// <summary>
		/// The word of the last search; the paging marker goes on with it.
		/// </summary>
		private string strRec;

		public CSer()
		{
			InitializeComponent();

			// Opened read-only on the main index; nka gets this instance, acr gets nka, and
			// rbKraj_CheckedChanged later switches it between the main and the reverse index.
			nks = new nkSearchInd(nkAppSer.FullPathData,
				System.IO.FileMode.Open,
				System.IO.FileAccess.Read,
				System.IO.FileShare.Read,
				0,
				nkAppSer.IND_FILE_IND_N,
				nkAppSer.STEP_OF_IND);
			nkr = new nkReg();
			nka = new nkAppSer(nks, nkr);
			nko = new nkOptions(nkAppSer.FullPathOptions);
			acr = new ACRView(nka);
			nka.SaveAppPath();
			nka.SaveAppFullPath();
			strRec = "";

			// Without an options file the defaults are loaded and saved, so PostaviFont, which
			// reads FontSize, finds a value on a first start.
			if(File.Exists(nkAppSer.FullPathOptions))
				nko.XmlLoad();
			else
				PocetneOpcije();
			PostaviFont();

			// Navigates first so that wb.Document holds a document that can take this form as its
			// UI handler.
			NavigateAboutBlank();
			ICustomDoc myIcustdoc = (ICustomDoc)this.wb.Document;
			myIcustdoc.SetUIHandler(this);

			// The page items are added before the texts are converted, so they pass through
			// GetCirFromYUSCII with the menus; the loops reach only the top menus and their direct
			// items, the panel's controls and the title.
			foreach(string strana in STRANE)
				mnuStrane.MenuItems.Add(strana, new System.EventHandler(this.mnuStrana_Click));
			foreach(MenuItem mnu in mnuGlavni.MenuItems)
			{
				mnu.Text = nkChars.GetCirFromYUSCII(mnu.Text);
				foreach(MenuItem mnuPod in mnu.MenuItems)
					mnuPod.Text = nkChars.GetCirFromYUSCII(mnuPod.Text);
			}
			foreach(Control c in pnlUp.Controls)
				c.Text = nkChars.GetCirFromYUSCII(c.Text);
			this.Text = nkChars.GetCirFromYUSCII(this.Text);

			sbStatus.Text = nkAppSer.MbSpreman;
		}

		[STAThread]
		static void Main()
		{
			// Checked before the form is built, since its constructor opens the store with
			// FileMode.Open, which throws on a missing file.
			if(!File.Exists(nkAppSer.FullPathData))
			{
				MessageBox.Show(nkAppSer.MbStartup, nkAppSer.MbNaslov);
				return;
			}

			CSer frm;
			try
			{
				frm = new CSer();
			}
			catch
			{
				MessageBox.Show(nkAppSer.MbInicijalizacija, nkAppSer.MbNaslov);
				return;
			}

			try
			{
				// An unregistered copy whose nkRegLTD counter update returns false sees the
				// registration page modally and starts only if it is registered afterwards; any
				// exception in these checks ends the program with MbNijePowerUser.
				if(!frm.nkr.IsNKReg() && !new nkRegLTD(new DateTime(2027, 12, 31, 23, 59, 59), 5).UpdateCounter())
				{
					MessageBox.Show(nkAppSer.MbRegistracijaIstekla, nkAppSer.MbNaslov);
					new HTMLView(frm.nka.RegPage).ShowDialog();
					if(!frm.nkr.IsNKReg())
						return;
				}
			}
			catch
			{
				MessageBox.Show(nkAppSer.MbNijePowerUser, nkAppSer.MbNaslov);
				return;
			}

			Application.Run(frm);
		}

		private int Tip
		{
			// 1 and 3 are the types the builder inserts the main and the reverse index with; with
			// only two radio buttons, an unchecked rbKraj means the main index.
			get { return rbKraj.Checked ? 3 : 1; }
		}

		private void Trazi()
		{
			strRec = nkChars.GetCorrectStr(txtRec.Text);
			// Execute fills the list itself, from the index that nks was last prepared on.
			nks.Execute(strRec, Tip, true, 1, lsbRezultat, FLOW);
			PrikaziUkupno();
		}

		private void PrikaziUkupno()
		{
			int n = lsbRezultat.Items.Count;
			// A last item of type 1 is the paging marker, not a result, so it is left out of the
			// count: 26 items ending in the marker show 25.
			if(n > 0 && ((nkSearchResult)lsbRezultat.Items[n - 1]).ToType() == 1)
				n--;
			if(n > 0)
				sbStatus.Text = nkAppSer.MbUkupnoRezultata + n;
			else
				sbStatus.Text = nkAppSer.MbNemaRezultata;
		}

		private void PocetneOpcije()
		{
			nko.XmlLoadDefault(nka.DefaultOptions);
			nko.XmlSave();
		}

		private void PostaviFont()
		{
			Font f = new Font(lsbRezultat.Font.FontFamily, Convert.ToSingle(nko.GetValue("FontSize")));
			lsbRezultat.Font = f;
			wb.Font = f;
		}

		private void PromeniFont(int korak)
		{
			int size = Convert.ToInt32(nko.GetValue("FontSize")) + korak;
			// A size beyond either bound is dropped before saving, so the option and the font stay
			// as they were; otherwise the option is saved before the font is applied.
			if(size < nkAppSer.MIN_FONT_SIZE || size > nkAppSer.MAX_FONT_SIZE)
				return;
			nko.SetValue("FontSize", size);
			nko.XmlSave();
			PostaviFont();
		}

		/// <summary>
		/// Cases follow the order of STRANE; index 19, and any index past it, falls to the default.
		/// </summary>
		private string Strana(int i)
		{
			switch(i)
			{
				case 0: return nka.Author;
				case 1: return nka.Info;
				case 2: return nka.Front;
				case 3: return nka.DevelopPage;
				case 4: return nka.Apejjal;
				case 5: return nka.Autrms;
				case 6: return nka.AutSanu;
				case 7: return nka.Istorijatf;
				case 8: return nka.Podaci1;
				case 9: return nka.Zahval;
				case 10: return nka.Dizajn;
				case 11: return nka.Prilog1;
				case 12: return nka.Prilog2;
				case 13: return nka.Prilog3;
				case 14: return nka.Prilog4;
				case 15: return nka.Ekran2;
				case 16: return nka.Misljenja;
				case 17: return nka.ProdajaFinalRec;
				case 18: return nka.Plaketa;
				default: return nka.Rear;
			}
		}

		//podesavanje startne stranice
		private void NavigateAboutBlank()
		{
			// Navigate takes its four optional arguments by reference, so they go as boxed locals:
			// 0 flags and empty target frame, post data and headers.
			object u = 0;
			object s = string.Empty;
			object h = string.Empty;
			object p = string.Empty;
			wb.Navigate("about:blank",ref u,ref s,ref h,ref p);
		}

		private void wb_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			doc = (IHTMLDocument2)this.wb.Document;
		}

		private void txtRec_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
				Trazi();
		}

		private void lnlTrazi_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Trazi();
		}

		private void rbKraj_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radio buttons sit in the same panel, so this fires whenever either is clicked;
			// it prepares nks on the index that Tip then names, keeping the prepared index and the
			// search type in step.
			nks.Prepare(rbKraj.Checked ? nkAppSer.IND_FILE_IND_R : nkAppSer.IND_FILE_IND_N, nkAppSer.STEP_OF_IND);
		}

		private void lsbRezultat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			nkSearchResult sr = (nkSearchResult)lsbRezultat.SelectedItem;
			if(sr == null)
				return;
			// "... VVV ..." stoji umesto sledece strane rezultata
			if(sr.ToType() == 1)
			{
				// The marker is removed before the next page is fetched from its ToInd position
				// with strRec and the current Tip, so it does not stay among the results.
				lsbRezultat.Items.Remove(sr);
				nks.ExecuteSequence(sr.ToInd(), strRec, Tip, true, 1, lsbRezultat, FLOW);
				PrikaziUkupno();
				return;
			}
			object o = null;
			// Closing and reopening the document clears it before the entry is written; the entry
			// text is read as UTF-8, the encoding the builder writes each entry in.
			doc.close();
			doc.open("",o,o,o);
			wb.Refresh();
			doc.writeln("<html>" + nka.StrHtmlHead + "<body>" + nks.GetStr(sr.ToInd(), 1, Encoding.UTF8) + "</body></html>");
		}

		private void mnuSkracenice_Click(object sender, System.EventArgs e)
		{
			acr.WriteAll();
		}

		private void mnuStrana_Click(object sender, System.EventArgs e)
		{
			new HTMLView(Strana(((MenuItem)sender).Index)).Show();
		}

		private void mnuRegistracija_Click(object sender, System.EventArgs e)
		{
			new HTMLView(nka.RegPage).Show();
		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			new HTMLView(nka.Help).Show();
		}

		private void mnuHelpEn_Click(object sender, System.EventArgs e)
		{
			new HTMLView(nka.HelpEn).Show();
		}

		private void mnuCirstat_Click(object sender, System.EventArgs e)
		{
			new HTMLView(nka.Cirstat).Show();
		}

		private void mnuCirstatEn_Click(object sender, System.EventArgs e)
		{
			new HTMLView(nka.CirstatEn).Show();
		}

		private void mnuVeciFont_Click(object sender, System.EventArgs e)
		{
			PromeniFont(nkAppSer.STEP_FONT_SIZE);
		}

		private void mnuManjiFont_Click(object sender, System.EventArgs e)
		{
			PromeniFont(-nkAppSer.STEP_FONT_SIZE);
		}

		private void mnuPocetneOpcije_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(nkAppSer.MbOpcijePocetne, nkAppSer.MbNaslov, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				PocetneOpcije();
				PostaviFont();
			}
		}

		private void InitializeComponent()
		{
			this.mnuGlavni = new System.Windows.Forms.MainMenu();
			this.mnuSkracenice = new System.Windows.Forms.MenuItem();
			this.mnuStrane = new System.Windows.Forms.MenuItem();
			this.mnuRegistracija = new System.Windows.Forms.MenuItem();
			this.mnuOpcije = new System.Windows.Forms.MenuItem();
			this.mnuVeciFont = new System.Windows.Forms.MenuItem();
			this.mnuManjiFont = new System.Windows.Forms.MenuItem();
			this.mnuPocetneOpcije = new System.Windows.Forms.MenuItem();
			this.mnuPomoc = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpEn = new System.Windows.Forms.MenuItem();
			this.mnuCirstat = new System.Windows.Forms.MenuItem();
			this.mnuCirstatEn = new System.Windows.Forms.MenuItem();
			this.pnlUp = new System.Windows.Forms.Panel();
			this.lblRec = new System.Windows.Forms.Label();
			this.txtRec = new System.Windows.Forms.TextBox();
			this.lnlTrazi = new System.Windows.Forms.LinkLabel();
			this.rbPocetak = new System.Windows.Forms.RadioButton();
			this.rbKraj = new System.Windows.Forms.RadioButton();
			this.lsbRezultat = new System.Windows.Forms.ListBox();
			this.sbStatus = new System.Windows.Forms.StatusBar();
			this.wb = new AxSHDocVw.AxWebBrowser();
			this.pnlUp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wb)).BeginInit();
			this.SuspendLayout();
			// 
			// mnuGlavni
			// 
			this.mnuGlavni.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuSkracenice,
				this.mnuStrane,
				this.mnuRegistracija,
				this.mnuOpcije,
				this.mnuPomoc});
			// 
			// mnuSkracenice
			// 
			this.mnuSkracenice.Index = 0;
			this.mnuSkracenice.Name = "mnuSkracenice";
			this.mnuSkracenice.Text = "Skra}enice";
			this.mnuSkracenice.Click += new System.EventHandler(this.mnuSkracenice_Click);
			// 
			// mnuStrane
			// 
			this.mnuStrane.Index = 1;
			this.mnuStrane.Name = "mnuStrane";
			this.mnuStrane.Text = "O re~niku";
			// 
			// mnuRegistracija
			// 
			this.mnuRegistracija.Index = 2;
			this.mnuRegistracija.Name = "mnuRegistracija";
			this.mnuRegistracija.Text = "Registracija";
			this.mnuRegistracija.Click += new System.EventHandler(this.mnuRegistracija_Click);
			// 
			// mnuOpcije
			// 
			this.mnuOpcije.Index = 3;
			this.mnuOpcije.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuVeciFont,
				this.mnuManjiFont,
				this.mnuPocetneOpcije});
			this.mnuOpcije.Name = "mnuOpcije";
			this.mnuOpcije.Text = "Opcije";
			// 
			// mnuVeciFont
			// 
			this.mnuVeciFont.Index = 0;
			this.mnuVeciFont.Name = "mnuVeciFont";
			this.mnuVeciFont.Text = "Ve}a slova";
			this.mnuVeciFont.Click += new System.EventHandler(this.mnuVeciFont_Click);
			// 
			// mnuManjiFont
			// 
			this.mnuManjiFont.Index = 1;
			this.mnuManjiFont.Name = "mnuManjiFont";
			this.mnuManjiFont.Text = "Mawa slova";
			this.mnuManjiFont.Click += new System.EventHandler(this.mnuManjiFont_Click);
			// 
			// mnuPocetneOpcije
			// 
			this.mnuPocetneOpcije.Index = 2;
			this.mnuPocetneOpcije.Name = "mnuPocetneOpcije";
			this.mnuPocetneOpcije.Text = "Po~etne opcije";
			this.mnuPocetneOpcije.Click += new System.EventHandler(this.mnuPocetneOpcije_Click);
			// 
			// mnuPomoc
			// 
			this.mnuPomoc.Index = 4;
			this.mnuPomoc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuHelp,
				this.mnuHelpEn,
				this.mnuCirstat,
				this.mnuCirstatEn});
			this.mnuPomoc.Name = "mnuPomoc";
			this.mnuPomoc.Text = "Pomo}";
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 0;
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Text = "Pomo}";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// mnuHelpEn
			// 
			this.mnuHelpEn.Index = 1;
			this.mnuHelpEn.Name = "mnuHelpEn";
			this.mnuHelpEn.Text = "Pomo} (engleski)";
			this.mnuHelpEn.Click += new System.EventHandler(this.mnuHelpEn_Click);
			// 
			// mnuCirstat
			// 
			this.mnuCirstat.Index = 2;
			this.mnuCirstat.Name = "mnuCirstat";
			this.mnuCirstat.Text = "]irilica";
			this.mnuCirstat.Click += new System.EventHandler(this.mnuCirstat_Click);
			// 
			// mnuCirstatEn
			// 
			this.mnuCirstatEn.Index = 3;
			this.mnuCirstatEn.Name = "mnuCirstatEn";
			this.mnuCirstatEn.Text = "]irilica (engleski)";
			this.mnuCirstatEn.Click += new System.EventHandler(this.mnuCirstatEn_Click);
			// 
			// pnlUp
			// 
			this.pnlUp.Controls.Add(this.lblRec);
			this.pnlUp.Controls.Add(this.txtRec);
			this.pnlUp.Controls.Add(this.lnlTrazi);
			this.pnlUp.Controls.Add(this.rbPocetak);
			this.pnlUp.Controls.Add(this.rbKraj);
			this.pnlUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlUp.Location = new System.Drawing.Point(0, 0);
			this.pnlUp.Name = "pnlUp";
			this.pnlUp.Size = new System.Drawing.Size(760, 40);
			this.pnlUp.TabIndex = 0;
			// 
			// lblRec
			// 
			this.lblRec.Location = new System.Drawing.Point(8, 11);
			this.lblRec.Name = "lblRec";
			this.lblRec.Size = new System.Drawing.Size(40, 20);
			this.lblRec.TabIndex = 0;
			this.lblRec.Text = "Re~:";
			// 
			// txtRec
			// 
			this.txtRec.Location = new System.Drawing.Point(48, 8);
			this.txtRec.Name = "txtRec";
			this.txtRec.Size = new System.Drawing.Size(200, 22);
			this.txtRec.TabIndex = 1;
			this.txtRec.Text = "";
			this.txtRec.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRec_KeyDown);
			// 
			// lnlTrazi
			// 
			this.lnlTrazi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lnlTrazi.Location = new System.Drawing.Point(256, 8);
			this.lnlTrazi.Name = "lnlTrazi";
			this.lnlTrazi.Size = new System.Drawing.Size(80, 22);
			this.lnlTrazi.TabIndex = 2;
			this.lnlTrazi.TabStop = true;
			this.lnlTrazi.Text = "Tra`i";
			this.lnlTrazi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnlTrazi.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnlTrazi_LinkClicked);
			// 
			// rbPocetak
			// 
			this.rbPocetak.Checked = true;
			this.rbPocetak.Location = new System.Drawing.Point(352, 8);
			this.rbPocetak.Name = "rbPocetak";
			this.rbPocetak.Size = new System.Drawing.Size(130, 24);
			this.rbPocetak.TabIndex = 3;
			this.rbPocetak.TabStop = true;
			this.rbPocetak.Text = "Po~etak re~i";
			// 
			// rbKraj
			// 
			this.rbKraj.Location = new System.Drawing.Point(488, 8);
			this.rbKraj.Name = "rbKraj";
			this.rbKraj.Size = new System.Drawing.Size(130, 24);
			this.rbKraj.TabIndex = 4;
			this.rbKraj.Text = "Kraj re~i";
			this.rbKraj.CheckedChanged += new System.EventHandler(this.rbKraj_CheckedChanged);
			// 
			// lsbRezultat
			// 
			this.lsbRezultat.Dock = System.Windows.Forms.DockStyle.Left;
			this.lsbRezultat.Location = new System.Drawing.Point(0, 40);
			this.lsbRezultat.Name = "lsbRezultat";
			this.lsbRezultat.Size = new System.Drawing.Size(220, 478);
			this.lsbRezultat.TabIndex = 1;
			this.lsbRezultat.SelectedIndexChanged += new System.EventHandler(this.lsbRezultat_SelectedIndexChanged);
			// 
			// sbStatus
			// 
			this.sbStatus.Location = new System.Drawing.Point(0, 518);
			this.sbStatus.Name = "sbStatus";
			this.sbStatus.Size = new System.Drawing.Size(760, 22);
			this.sbStatus.TabIndex = 3;
			// 
			// wb
			// 
			this.wb.ContainingControl = this;
			this.wb.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wb.Enabled = true;
			this.wb.Location = new System.Drawing.Point(220, 40);
			this.wb.Name = "wb";
			this.wb.Size = new System.Drawing.Size(540, 478);
			this.wb.TabIndex = 2;
			this.wb.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.wb_DocumentComplete);
			// 
			// CSer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 540);
			this.Controls.Add(this.wb);
			this.Controls.Add(this.lsbRezultat);
			this.Controls.Add(this.pnlUp);
			this.Controls.Add(this.sbStatus);
			this.Menu = this.mnuGlavni;
			this.Name = "CSer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Re~nik";
			this.pnlUp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wb)).EndInit();
			this.ResumeLayout(false);
		}

		void IDocHostUIHandler.FilterDataObject(MsHtmHstInterop.IDataObject pDO, out MsHtmHstInterop.IDataObject ppDORet)
		{
			ppDORet = null;
		}

		void IDocHostUIHandler.GetDropTarget(MsHtmHstInterop.IDropTarget pDropTarget, out MsHtmHstInterop.IDropTarget ppDropTarget)
		{
			ppDropTarget = null;
		}

		void IDocHostUIHandler.GetExternal(out object ppDispatch)
		{
			// The object returned here is what scripts in the browser's pages reach as
			// window.external.
			ppDispatch = new PopulateClass(this);//klasa za komunikaciju izmedju Html-a i aplikacije
		}

		void IDocHostUIHandler.GetHostInfo(ref MsHtmHstInterop._DOCHOSTUIINFO pInfo)
		{
		}

		void IDocHostUIHandler.GetOptionKeyPath(out string pchKey, uint dw)
		{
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
		/// The COMException's error code becomes the HRESULT given back to the browser: 0 is S_OK,
		/// which tells it the host has handled the menu, so its own is not shown.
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
		/// Error code 1 reaches the browser as S_FALSE for every key message.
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
}
