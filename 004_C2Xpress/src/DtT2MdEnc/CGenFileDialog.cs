using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DtT2MdEnc
{
    /// <summary>
    /// Starts with no remembered file name.
    /// </summary>
    public class CGenFileDialog
    {
        // Description: The name of the last succesfully read or written file
        // including the extension
        private String    m_LastFilename;

        // Constructor
        public CGenFileDialog()
        {
            m_LastFilename = "";
        }
  
    }
}
