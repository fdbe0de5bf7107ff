using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Xml;

namespace BrowserClientWeb
{
    public class BCUserInstrumentInfo : BCInstrumentInfo
    {
        private bool m_bSelected;

        public BCUserInstrumentInfo()
            : base()
        {
            m_bSelected = false;
        }

        public BCUserInstrumentInfo(BCUserInstrumentInfo oldInfo)
            : base(oldInfo)
        {
            m_bSelected = oldInfo.m_bSelected;
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set { m_bSelected = value; }
        }
    }

	/// <summary>
	/// Summary description for BCUserInstruments.
	/// </summary>
	public class BCUserInstruments : BCInstruments
	{
		private const string XML_INSTRUMENT_FILENAME="Instruments.xml";

		private string m_sUser;

		public BCUserInstruments(string sPhysicalApplicationPath, string sUser) : base(sPhysicalApplicationPath)
		{
			m_sUser = sUser;
			m_sXMLInstrumentFile = GetInstrumentFilename(m_sAppPath, m_sUser);
			m_bInstrumentsLoaded = false;
		}

        protected override BCInstrumentInfo CreateInstrumentInfo()
        {
            return new BCUserInstrumentInfo();
        }

		public static string GetInstrumentFilename(string sAppPath, string sUser)
		{
			return (sAppPath + "User\\" + sUser + "\\" + XML_INSTRUMENT_FILENAME);
		}

		private bool WriteInstruments()
		{

			try
			{
				XmlTextWriter xWriter = new XmlTextWriter(m_sXMLInstrumentFile, System.Text.Encoding.UTF8);		// stream to write to
				xWriter.WriteStartDocument(true);
				xWriter.WriteWhitespace(XML_CR);

				xWriter.WriteStartElement(XML_INSTRUMENTS);		// <instruments>
				xWriter.WriteWhitespace(XML_CR);
				
				BCUserInstrumentInfo ii;

				// For each Instrument in m_arrInstruments
				// Create an xml-line

				IEnumerator enumerator = m_arrInstruments.GetEnumerator();
				while(enumerator.MoveNext())
				{
					ii = (BCUserInstrumentInfo)enumerator.Current;
					WriteInstrumentLine(xWriter, ii);
					
					if (ii.Selected == true)
					{
						xWriter.WriteStartElement("selected");
						xWriter.WriteWhitespace(XML_CR);
						xWriter.WriteEndElement();
						xWriter.WriteWhitespace(XML_CR);
					}

				}

				xWriter.WriteEndElement();		// end </instruments>
				xWriter.WriteWhitespace(XML_CR);

				// end of file
				xWriter.WriteEndDocument();

				xWriter.Close();
			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool SelectInstrument(string sName)
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			BCUserInstrumentInfo ii;
			int iIndex = FindInstrument(sName);
			int tmpIndex;
			if (iIndex >=0)
			{
				// backup old
				ii = (BCUserInstrumentInfo) m_arrInstruments[iIndex];
				tmpIndex = iIndex;
				BCUserInstrumentInfo oldInstrument = new BCUserInstrumentInfo(ii);
				// update with new values
				
				while (iIndex >= 0)
				{
					ii = (BCUserInstrumentInfo)m_arrInstruments[iIndex];
					ii.Selected = false;
					iIndex--;
				}

				ii = (BCUserInstrumentInfo)m_arrInstruments[tmpIndex];
				ii.Selected = true;

				if (WriteInstruments())
					return true;
				else
				{
					m_arrInstruments[tmpIndex] = oldInstrument;
					return false;
				}

			}
			else
			{
				ii = new BCUserInstrumentInfo();
				ii.Name = sName;

				int iLocation;
				iLocation = m_arrInstruments.Add(ii);
				tmpIndex = iLocation;
				
				while (iLocation >= 0)
				{
					ii = (BCUserInstrumentInfo)m_arrInstruments[iLocation];
					ii.Selected = false;
					iLocation --;
				}

				ii = (BCUserInstrumentInfo)m_arrInstruments[tmpIndex];
				ii.Selected = true;

				if (WriteInstruments())
					return true;
				else
				{
					m_arrInstruments.RemoveAt(tmpIndex);
					return false;
				}
			}
		}

		public bool DeleteUserInstrument(string sName)
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			int iLocation = FindInstrument(sName);
			if (iLocation >= 0)
			{
				BCUserInstrumentInfo ii = (BCUserInstrumentInfo) m_arrInstruments[iLocation];
				m_arrInstruments.RemoveAt(iLocation);

				if (WriteInstruments())
					return true;
				else
				{
					m_arrInstruments.Add(ii);
					return false;
				}
			}
			else
				return false;
		}

	}
}
