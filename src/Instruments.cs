/*
 * Keeps the instrument list (name, connection address, port and live port) that is read from
 * Config\Instruments.xml under the application path. Every public accessor loads the file lazily
 * on its first call and then works on the in-memory ArrayList. SetInstrument and DeleteInstrument
 * change that list, rewrite the whole file and roll the in-memory change back if the write fails.
 * After a change, each user listed by a fresh BCUsers also gets a BCUserInstruments call
 * (SelectInstrument or DeleteUserInstrument) so their per-user data follows.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace BrowserClientWeb
{
	/// <summary>
	/// Summary description for INSTRUMENTS.
	/// </summary>
	public class BCInstrumentInfo
	{
		private string m_sName;
		private string m_sAddress;
		/// <summary>
		/// ReadInstruments keeps an entry only when this and the live port are above zero.
		/// </summary>
		private int m_iPort;
		private int m_iLivePort;

		public BCInstrumentInfo()
		{
			m_sName = "";
			m_sAddress = "";
			m_iPort =0;
			m_iLivePort =0;
		}

		/// <summary>
		/// SetInstrument uses this copy as a backup so it can put the old values back after a
		/// failed write.
		/// </summary>
		public BCInstrumentInfo(BCInstrumentInfo oldInstrument)
		{
			m_sName = oldInstrument.m_sName;
			m_sAddress = oldInstrument.m_sAddress;
			m_iPort = oldInstrument.m_iPort;
			m_iLivePort = oldInstrument.m_iLivePort;
		}

		/// <summary>
		/// Value for the Instrument Name
		/// </summary>
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		/// <summary>
		/// Value for the Instrument Address
		/// </summary>
		public string Address
		{
			get { return m_sAddress; }
			set { m_sAddress = value; }
		}

		/// <summary>
		/// Value for the Instrument Port
		/// </summary>
		public int Port
		{
			get { return m_iPort; }
			set { m_iPort = value; }
		}

		/// <summary>
		/// Value for the Instrument Live Port
		/// </summary>
		public int LivePort
		{
			get { return m_iLivePort; }
			set { m_iLivePort = value; }
		}

	}

	/// <summary>
	/// Summary description for BCInstruments.
	/// </summary>
	public class BCInstruments
	{
		// The XML elements names
		private const string XML_INSTRUMENT_FILENAME ="Config\\Instruments.xml";
		protected const string XML_INSTRUMENTS ="instruments";
		protected const string XML_INSTRUMENT ="instrument";
		protected const string XML_NAME ="name";
		/// <summary>
		/// The address is stored in a "connection" element, not "address". The reader and writer
		/// share these names, so a rename changes the file format in both directions.
		/// </summary>
		protected const string XML_ADDRESS ="connection";
		protected const string XML_PORT ="port";
		protected const string XML_LIVEPORT ="liveport";
		protected const string XML_CR = "\n";

		protected string m_sAppPath;			// the path this application is running in
		protected ArrayList m_arrInstruments;	// array of BCInstrumentInfo's
		protected string m_sXMLInstrumentFile;	// name of file to read and write to
		/// <summary>
		/// ReadInstruments sets this flag before it parses, so a missing, bad or partly read file
		/// is not read again later.
		/// </summary>
		protected bool m_bInstrumentsLoaded;	// flag to indicate if the instruments are loaded

		public BCInstruments(string sPhysicalApplicationPath)
		{
			// Store the application path
			m_sAppPath = sPhysicalApplicationPath;
			// load the array
			m_arrInstruments = new ArrayList();
			m_bInstrumentsLoaded = false;

			// Plain string concatenation, so the application path must end with a directory
			// separator.
			m_sXMLInstrumentFile = m_sAppPath + XML_INSTRUMENT_FILENAME;
			
		}

		/// <summary>
		/// Virtual so that a derived class can make ReadInstruments fill the list with its own
		/// subtype.
		/// </summary>
		protected virtual BCInstrumentInfo CreateInstrumentInfo()
		{
			return new BCInstrumentInfo();
		}

		/// <summary>
		/// Writes one &lt;instrument&gt; element with name, connection, port and liveport children,
		/// each followed by a newline. Ports are written as decimal text.
		/// </summary>
		protected void WriteInstrumentLine(XmlTextWriter xWriter, BCInstrumentInfo ii)
		{
			xWriter.WriteStartElement(XML_INSTRUMENT);
			xWriter.WriteWhitespace(XML_CR);

			xWriter.WriteElementString(XML_NAME, ii.Name);
			xWriter.WriteWhitespace(XML_CR);

			xWriter.WriteElementString(XML_ADDRESS, ii.Address);
			xWriter.WriteWhitespace(XML_CR);

			xWriter.WriteElementString(XML_PORT, ii.Port.ToString());
			xWriter.WriteWhitespace(XML_CR);

			xWriter.WriteElementString(XML_LIVEPORT, ii.LivePort.ToString());
			xWriter.WriteWhitespace(XML_CR);

			xWriter.WriteEndElement();		// end <instrument>
			xWriter.WriteWhitespace(XML_CR);

		}

		/// <summary>
		/// The whole document is built in memory first, so an exception while building leaves the
		/// file untouched. Any failure returns false.
		/// </summary>
		private bool WriteInstruments()
		{

			try
			{
				MemoryStream msInstruments = new MemoryStream();
				XmlTextWriter xWriter = new XmlTextWriter(msInstruments, System.Text.Encoding.UTF8);		// stream to write to
				xWriter.WriteStartDocument(true);
				xWriter.WriteWhitespace(XML_CR);

				xWriter.WriteStartElement(XML_INSTRUMENTS);		// <instruments>
				xWriter.WriteWhitespace(XML_CR);
				
				BCInstrumentInfo ii;

				// For each Instrument in m_arrInstruments
				// Create an xml-line

				IEnumerator enumerator = m_arrInstruments.GetEnumerator();
				while(enumerator.MoveNext())
				{
					ii = (BCInstrumentInfo)enumerator.Current;
					WriteInstrumentLine(xWriter,ii);
				}

				xWriter.WriteEndElement();		// end </instruments>
				xWriter.WriteWhitespace(XML_CR);

				// end of file
				xWriter.WriteEndDocument();

				// Closing flushes the writer's buffer into the MemoryStream. Without it ToArray
				// could miss the end of the document.
				xWriter.Close();
				File.WriteAllBytes(m_sXMLInstrumentFile, msInstruments.ToArray());
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// GetElementsByTagName finds instrument elements at any depth. Child names are matched by
		/// exact, case-sensitive text, unknown children are skipped, and a repeated child
		/// overwrites the earlier value.
		/// </summary>
		protected bool ReadInstruments(string sXmlFile, ArrayList arrInstruments)
		{
			// Clear the instruments
			arrInstruments.Clear();
			m_bInstrumentsLoaded = true;

			BCInstrumentInfo ii;
			string sName = "";
			string sAddress = "";
			int iPort = 0;
			int iLivePort = 0;

			try
			{

			XmlDocument doc = new XmlDocument();
			// A null resolver stops the load from fetching any external DTD or entity.
			doc.XmlResolver = null;
			doc.Load(sXmlFile);

			// begin processing each Instrument element
			foreach (XmlNode nInstrument in doc.GetElementsByTagName(XML_INSTRUMENT))
			{
				// Process each element in the Instrument
				// This iterates over the Instrument fields;stepping
				// through the list of them until all are done

				foreach (XmlNode nTmpNode in nInstrument.ChildNodes)
				{
					if (nTmpNode.Name == XML_NAME)
					{
						if (nTmpNode.InnerText != null)
						{
							sName = nTmpNode.InnerText.Trim();
						}
					}
					else if (nTmpNode.Name == XML_ADDRESS)
					{
						if (nTmpNode.InnerText != null)
							sAddress = nTmpNode.InnerText.Trim();
					}
					else if (nTmpNode.Name == XML_PORT)
					{
						try
						{
							iPort = Int32.Parse(nTmpNode.InnerText);
						}
						catch
						{
							// Text that does not parse, such as "abc", becomes 0, so the
							// instrument is dropped by the check below.
							iPort = 0;
						}
					}
					else if (nTmpNode.Name == XML_LIVEPORT)
					{
						try
						{
							iLivePort = Int32.Parse(nTmpNode.InnerText);
						}
						catch
						{
							iLivePort = 0;
						}
					}
				}

				// Only complete entries are kept. For example, name "A", connection "x", port 0
				// and liveport 9001 are skipped.
				if (sName != "" && sAddress !="" && iPort > 0 && iLivePort > 0)
				{
					// Create the instrument
					ii = CreateInstrumentInfo();
					ii.Name = sName;
					ii.Address = sAddress;
					ii.Port = iPort;
					ii.LivePort = iLivePort;
					arrInstruments.Add(ii);
				}
				// Reload this space
				sName = "";
				sAddress = "";
				iPort = 0;
				iLivePort = 0;
			}
			}
			catch (XmlException)
			{
				return false;
			}
			catch (FileNotFoundException)
			{
				// A missing file counts as success with an empty list. The callers in this class
				// ignore the result in every case.
				return true;
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		public int numInstruments()
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			return(m_arrInstruments.Count);
		}

		public ArrayList GetInstrumentList()
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			// This returns the live internal list, so a caller's edits change this object's state.
			return(m_arrInstruments);
		}

		public BCInstrumentInfo GetInstrument(int iIndex)
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			// Only the upper bound is checked. For a negative index the ArrayList indexer throws.
			if (iIndex >= numInstruments())
				return (null);
			else
				return ((BCInstrumentInfo) m_arrInstruments[iIndex]);
		}

		public int FindInstrument(string sName)
		{
			BCInstrumentInfo ii;
			int iIndex=-1;
			
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			IEnumerator enumerator = m_arrInstruments.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ii = (BCInstrumentInfo) enumerator.Current;
				// The counter starts at -1 and goes up before the compare, so the first element
				// reports 0. The first exact, case-sensitive name match wins.
				iIndex++;
			
				if (ii.Name == sName)
					return (iIndex);
			}

			return(-1);
		}

		public bool SetInstrument(string sName, string sAddress, int iPort, int iLivePort)
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			BCInstrumentInfo ii;
			int iIndex = FindInstrument(sName);
			// For an existing name, an empty address or a port of 0 or less means "keep". For
			// example, ("A", "", 0, 9001) changes only the live port.
			if (iIndex >=0)
			{
				// backup old
				ii = (BCInstrumentInfo) m_arrInstruments[iIndex];
				BCInstrumentInfo oldInstrument = new BCInstrumentInfo(ii);
				// update with new values
				if (sAddress.Length>0) 
					ii.Address = sAddress;
				if (iPort > 0) 
					ii.Port = iPort;
				if (iLivePort > 0)
					ii.LivePort = iLivePort;

				if (WriteInstruments())
				{
					// This reads Users.xml fresh rather than using the cached BCUsers.
					BCUsers usUsers = new BCUsers(m_sAppPath);
					ArrayList arrUsers = usUsers.GetUserList();
					IEnumerator userEnumerator = arrUsers.GetEnumerator();
					while (userEnumerator.MoveNext())
					{
						BCUserInfo user = (BCUserInfo) userEnumerator.Current;
						BCUserInstruments uis = new BCUserInstruments(m_sAppPath, user.Name);

						uis.SelectInstrument(sName);
					}
					
					return true;
				}
				else
				{
					// The backup copy replaces the entry that was changed in place, so the list
					// holds the values it had before.
					m_arrInstruments[iIndex] = oldInstrument;
					return false;
				}

			}
			else
			{
				ii = new BCInstrumentInfo();
				ii.Name = sName;
				ii.Address = sAddress;
				ii.Port = iPort;
				ii.LivePort = iLivePort;

				int iLocation;
				// ArrayList.Add returns the new index, which RemoveAt uses to undo the add if the
				// write fails.
				iLocation = m_arrInstruments.Add(ii);
				
				if (WriteInstruments())
					return true;
				else
				{
					m_arrInstruments.RemoveAt(iLocation);
					return false;
				}
			}
		}

		public bool DeleteInstrument(string sName)
		{
			if (!m_bInstrumentsLoaded)
				ReadInstruments(m_sXMLInstrumentFile, m_arrInstruments);

			int iLocation = FindInstrument(sName);
			if (iLocation >= 0)
			{
				BCInstrumentInfo ii = (BCInstrumentInfo) m_arrInstruments[iLocation];
				// The entry is removed in memory and from each user's data before the file is
				// rewritten.
				m_arrInstruments.RemoveAt(iLocation);

                // Remove this instrument from all the users instrument XML files
                BCUsers usUsers = new BCUsers(m_sAppPath);
                ArrayList arrUsers = usUsers.GetUserList();
                IEnumerator userEnumerator = arrUsers.GetEnumerator();
                while (userEnumerator.MoveNext())
                {
                    BCUserInfo user = (BCUserInfo)userEnumerator.Current;
                    BCUserInstruments uis = new BCUserInstruments(m_sAppPath, user.Name);

                    uis.DeleteUserInstrument(sName);
                }

				if (WriteInstruments())
                    return true;
				else
				{
					// The re-add appends at the end, so after a failed write the order changes.
					// The per-user deletions above have already run.
					m_arrInstruments.Add(ii);
					return false;
				}
			}
			else
				return false;
		}
	}
}
