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

        /// <summary>
        /// Shows an open (open = true) or save dialog starting at the last file and remembers the
        /// chosen file. Returns "" when cancelled.
        /// </summary>
        public String Browse(String filter, bool open)
        {
            FileDialog dlg;
            if (open)
                dlg = new OpenFileDialog();
            else
                dlg = new SaveFileDialog();
            using (dlg)
            {
                dlg.Filter = filter;
                if (m_LastFilename != "")
                {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(m_LastFilename);
                    dlg.FileName = System.IO.Path.GetFileName(m_LastFilename);
                }
                if (dlg.ShowDialog() != DialogResult.OK)
                    return "";
                m_LastFilename = dlg.FileName;
                return m_LastFilename;
            }
        }
    }
}
