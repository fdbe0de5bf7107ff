/*
 * Keeps a per-user selection over the shared instrument list. The constructor loads the shared
 * list, then reads the user's own file and marks each shared entry whose name appears there as
 * Selected. Each change to the selection or the list is written straight back to the user's file.
 * If that write fails, the in-memory change is undone and false is returned.
 */
using System.Xml;
using System.Collections;

namespace BrowserClientWeb
{
    //
	// This class manages instruments that are specific to a user.
	//
	public class BCUserInstruments : BCInstruments
	{
		// 
		// CONSTANTS
		//
		private const string XML_INSTRUMENT_FILENAME = @"Config\Instruments";
		private const string XML_FILENAME_DELIMETER = "-";
		private const string XML_FILENAME_EXTENSION = ".xml";
		
		/// <summary>
		/// The user's file name is derived from this name, so it must be set before any read or
		/// write.
		/// </summary>
		private string m_sUserName;


		public BCUserInstruments( string sPhysicalApplicationPath, string sUserName ) : base( sPhysicalApplicationPath )
		{
			m_sUserName = sUserName;
			ReadInstruments();
		}
		protected override BCInstrumentInfo CreateInstrumentInfo()
		{
			return new BCUserInstrumentInfo();
		}
		/// <summary>
		/// Only Selected entries are written, so the user's file holds the selection rather than
		/// the whole list. The XML is built in memory and written with one call. Any exception
		/// returns false.
		/// </summary>
		private bool WriteInstruments( )
		{
			string sXMLInstrumentFile = GetInstrumentFilename( m_sAppPath, m_sUserName );
			try
			{
				
				BCUserInstrumentInfo instrument;
				System.IO.MemoryStream msInstruments = new System.IO.MemoryStream();
				XmlTextWriter writer = new XmlTextWriter( msInstruments, System.Text.Encoding.UTF8 );
				writer.WriteStartDocument( true );
				writer.WriteWhitespace( XML_CR );
				writer.WriteStartElement( XML_INSTRUMENTS );
				writer.WriteWhitespace( XML_CR );

				foreach( object obj in m_arrInstruments )
				{
					instrument = (BCUserInstrumentInfo) obj;
					if(instrument.Selected)
					{																								
						WriteInstrumentLine( writer, instrument );
					}
				}
				writer.WriteEndElement();
				writer.WriteWhitespace( XML_CR );
				writer.WriteEndDocument();
				writer.Close();
				System.IO.File.WriteAllBytes( sXMLInstrumentFile, msInstruments.ToArray() );
			}
			catch
			{
				return false;
			}
			return true;
		}

		private bool ReadInstruments( )
		{
            ArrayList arrUserInstruments = new ArrayList();
			string sUserXMLInstrumentFile;
			bool bRetVal;

			sUserXMLInstrumentFile = GetInstrumentFilename( m_sAppPath, m_sUserName );
			// Without the shared list the user file would have nothing to match against, so a
			// failed read stops here.
			bRetVal = ReadInstruments( m_sXMLInstrumentFile, m_arrInstruments );
			if( !bRetVal )
				return bRetVal;
			// This result is ignored. Only entries it adds are matched, so with no user entries
			// nothing is Selected.
			ReadInstruments( sUserXMLInstrumentFile, arrUserInstruments );
			foreach( BCUserInstrumentInfo userInfo in arrUserInstruments )
			{
				foreach( BCUserInstrumentInfo info in m_arrInstruments )
				{
					// The name comparison is case-sensitive. Every shared entry with a matching
					// name is marked.
					if ( userInfo.Name == info.Name)
					{
						info.Selected = true;
					}
				}
			}
			
			return true;
		}
		public static string GetInstrumentFilename( string sAppPath, string sUserName )
		{
			// No separator is added, so sAppPath must end with one: "C:\App\" and "bob" give
			// "C:\App\Config\Instruments-bob.xml".
			return sAppPath + XML_INSTRUMENT_FILENAME + XML_FILENAME_DELIMETER
				+ sUserName + XML_FILENAME_EXTENSION;
		}
		public BCUserInstrumentInfo GetInstrument( int iIndex )
		{
			return (BCUserInstrumentInfo) base.GetInstrument( iIndex );
		}

		public bool SelectInstrument( string sName, bool bSelect )
		{
			if( !m_bInstrumentsLoaded )
				ReadInstruments();

			BCUserInstrumentInfo instrument;
			int iIndex;

			iIndex = FindInstrument( sName );
			if( iIndex >= 0 )
			{
				instrument = (BCUserInstrumentInfo) m_arrInstruments[ iIndex ];
				// A copy is taken before the change so it can replace the entry if saving fails.
				BCUserInstrumentInfo old = new BCUserInstrumentInfo( instrument );
				instrument.Selected = bSelect;
				if( WriteInstruments() )
					return true;
				m_arrInstruments[ iIndex ] = old;
				return false;
			}
			return false;
		}
		public bool SelectInstrument( string sName )
		{
			if( !m_bInstrumentsLoaded )
				ReadInstruments();

			BCUserInstrumentInfo instrument;
			int iIndex;

			iIndex = FindInstrument( sName );
			if( iIndex >= 0 )
			{
				instrument = (BCUserInstrumentInfo) m_arrInstruments[ iIndex ];
				BCUserInstrumentInfo old = new BCUserInstrumentInfo( instrument );
				// No field changes here. The current selection is only rewritten to the user's
				// file.
				if( WriteInstruments() )
					return true;
				m_arrInstruments[ iIndex ] = old;
				return false;
			}
			return false;
		}
		public bool DeleteUserInstrument( string sName )
		{
			if( !m_bInstrumentsLoaded )
				ReadInstruments();

			BCUserInstrumentInfo userInstrument;
			int iIndex;

			iIndex = FindInstrument( sName );
			if( iIndex >= 0 )
			{
				userInstrument = (BCUserInstrumentInfo) m_arrInstruments[ iIndex ];
				m_arrInstruments.RemoveAt( iIndex );
				if( WriteInstruments() )
					return true;
				// If saving fails, the removed entry is added back at the end of the list, not at
				// its old index.
				m_arrInstruments.Add( userInstrument );
				return false;
			}
			return false;
		}

	}
	}
