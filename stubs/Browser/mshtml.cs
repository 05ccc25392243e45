/*
 * Stand-in for mshtml, Internet Explorer's HTML document interop, which no package serves and no
 * COM runs here. The document keeps the HTML written to it, open clears it, title is the text of
 * its <title> and the body's innerText is the body's text without markup.
 */
namespace mshtml
{
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;

	public interface IHTMLDocument2
	{
		void write(params object[] psarray);
		void writeln(params object[] psarray);
		object open(string url, object name, object features, object replace);
		void close();
		string title { get; }
		IHTMLElement body { get; }
	}

	public interface IHTMLElement
	{
		string innerText { get; }
		IHTMLStyle style { get; }
	}

	public interface IHTMLStyle { }

	public class HTMLStyleClass : IHTMLStyle { }

	public class HTMLBodyClass : IHTMLElement
	{
		private HTMLDocumentClass doc;

		public HTMLBodyClass(HTMLDocumentClass doc)
		{
			this.doc = doc;
		}

		public string innerText
		{
			get
			{
				string s = Regex.Replace(doc.Html, @"<(head|title|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				Match m = Regex.Match(s, @"<body\b[^>]*>(.*?)(</body\s*>|$)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				if(m.Success)
					s = m.Groups[1].Value;
				s = Regex.Replace(s, @"<(br|/p|/div|/h\d|/li|/tr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
				return WebUtility.HtmlDecode(Regex.Replace(s, "<[a-zA-Z/!?][^>]*>", ""));
			}
		}

		public IHTMLStyle style
		{
			get { return new HTMLStyleClass(); }
		}
	}

	public class HTMLDocumentClass : IHTMLDocument2, MsHtmHstInterop.ICustomDoc
	{
		private StringBuilder html = new StringBuilder();
		internal MsHtmHstInterop.IDocHostUIHandler uiHandler;
		/// <summary>
		/// The control showing this document, told of every change.
		/// </summary>
		internal AxSHDocVw.AxWebBrowser owner;

		internal string Html
		{
			get { return html.ToString(); }
		}

		public void write(params object[] psarray)
		{
			foreach(object o in psarray)
				html.Append(o);
			if(owner != null)
				owner.DocumentChanged();
		}

		public void writeln(params object[] psarray)
		{
			write(psarray);
			html.Append('\n');
		}

		public object open(string url, object name, object features, object replace)
		{
			html.Length = 0;
			write();
			return this;
		}

		public void close()
		{
		}

		public string title
		{
			get
			{
				Match m = Regex.Match(Html, @"<title\b[^>]*>(.*?)</title\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				return WebUtility.HtmlDecode(m.Groups[1].Value).Trim();
			}
		}

		public IHTMLElement body
		{
			get { return new HTMLBodyClass(this); }
		}

		public void SetUIHandler(MsHtmHstInterop.IDocHostUIHandler pUIHandler)
		{
			uiHandler = pUIHandler;
		}
	}
}
