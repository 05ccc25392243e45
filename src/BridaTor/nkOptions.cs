using System;
using System.Collections.Specialized;//->NameObjectCollectionBase
using System.IO;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Globalization;

namespace BridaTor
{
	/// <summary>
	/// nkOptions
	/// </summary>
	public class nkOptions : NameObjectCollectionBase
	{ 
		private string m_SavePath;
		Encoding enc;

		/// <summary>
		/// nkOptions konstruktor.
		/// </summary>
		/// <param name="savePath">Putanja za snimanje opcija</param>
		public nkOptions(string savePath) 
		{
			enc = Encoding.Unicode;
			m_SavePath = savePath; 
		}

		#region Metode

		/// <summary>
		/// Postavlja zadati par name, value
		/// </summary>
		/// <param name="name">Ime</param>
		/// <param name="val">Vrednost</param>
		public void Add(string name, object val)
		{ BaseAdd(name, val); }

		/// <summary>
		/// Dohvata vrednost za zadato ime
		/// </summary>
		/// <param name="name">Ime</param>
		/// <returns>Vrednost</returns>
		public object GetValue(string name)
		{ return BaseGet(name); }
		
		/// <summary>
		/// Postavlja vrednost za zadato ime
		/// </summary>
		/// <param name="name">Ime</param>
		/// <param name="val">Vrednost</param>
		public void SetValue(string name, object val)
		{ BaseSet(name, val); }

		/// <summary>
		/// Učitava default opcije korišćenjem XML formata
		/// </summary>
		/// <param name="xmlDefault">Deo stringa koji sadrži xml sa default opcijama</param>
		public void XmlLoadDefault(string xmlDefault)
		{
			Trace.WriteLine("XmlLoadDefault start");

			Trace.WriteLine(xmlDefault);
			BaseClear();
			XmlTextReader reader;
			reader = new XmlTextReader (new StringReader(xmlDefault));
			reader.XmlResolver = null;
			while (reader.Read()) 
			{
				if (reader.Name == "opcija") 
				{
					BaseAdd(reader.GetAttribute(0), reader.GetAttribute(1));
					Console.WriteLine(reader.GetAttribute(0) + reader.GetAttribute(1));
				}
			}
			reader.Close();			
			Trace.WriteLine("XmlLoadDefault end");
		}

      /// <summary>
		/// Čuva postavke opcija u xml formatu
		/// </summary>
		public void XmlSave() 
		{ 
			CultureInfo ci = new CultureInfo("en-us");

			XmlTextWriter writer = new XmlTextWriter(m_SavePath,enc);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				writer.WriteStartDocument();
					writer.WriteStartElement("a", "app", "urn:app");
						foreach(string key in this.Keys)
						{
							writer.WriteStartElement("opcija");//<opcija
								writer.WriteStartAttribute("name","");//name=""
								writer.WriteString(key);
								writer.WriteStartAttribute("value","");
								writer.WriteString(Convert.ToString(this.BaseGet(key),ci));
							writer.WriteEndElement();
						}
				writer.WriteEndDocument();
			}
			finally
			{ writer.Close(); }
		}// XmlSave		  

      /// <summary>
		/// Učitava postavke opcija iz xml fajla
		/// </summary>
		public void XmlLoad() 
		{
			if(!File.Exists(m_SavePath))
			{ return; }
			
			BaseClear();

			XmlTextReader reader = new XmlTextReader (m_SavePath);
			try
			{
				reader.XmlResolver = null;
				while (reader.Read()) 
				{
					if (reader.Name == "opcija") 
					{ BaseAdd(reader.GetAttribute(0), reader.GetAttribute(1)); }
				}
			}
			finally
			{ reader.Close(); }
		} //XmlLoad
		#endregion Metode

	}// public class nkOptions
}
