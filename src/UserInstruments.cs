/*
 * Adds a Selected flag to the instrument record, which otherwise has the same fields and copy
 * behaviour as BCInstrumentInfo.
 */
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
            // The base constructor copies the four instrument fields, and this line copies the
            // flag.
            m_bSelected = oldInfo.m_bSelected;
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set { m_bSelected = value; }
        }
    }
}
