/*
 * Drives the transport-stream source part of the dialog. A source change enables the controls for
 * the chosen source and mode. In data extraction mode it also analyses the chosen file and lists
 * the file's services. Browsing sets a new file and clears SvcId before it takes the same path, so
 * no old service is preselected. The service combo box and m_SvcIds are filled together, so an
 * index into one is an index into the other; OnSelectedSvcChanged relies on this to map a
 * selection back to SvcId.
 */
using System;
using System.IO;
using System.Windows.Forms;

using TsUtils;

namespace C2Controls
{
    public partial class PlpSourceDialog
    {
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            errorProvider1.Clear();
            TsFileOpenFileDialog.Multiselect = false;
            TsFileOpenFileDialog.CheckFileExists = true;
            TsFileOpenFileDialog.Filter = "Transport Stream Files (*.ts)|*.ts" +
                                            "|All Types (*.*)|*.*";
            if (TsFileOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = TsFileOpenFileDialog.FileName;
                // a new file: the old service no longer applies; re-analysed below in data extraction mode
                SvcId = -1;
                onSourceChanged(sender, e);
            }
        }

        /// <summary>
        /// Returns at once while PreventRecursion is set. The file is analysed only for the three
        /// senders checked below, so other source changes enable controls without reading the file
        /// again.
        /// </summary>
        private void onSourceChanged(object sender, EventArgs e)
        {
            if (PreventRecursion)
                return;

            Boolean ts = rbFile.Checked;
            int mode = cbTsMode.SelectedIndex;
            Boolean psd = ts && (mode == TsMode_DataPsTs);
            EnableControls(rbPrbs.Checked, ts && (mode == TsMode_FullTs), psd, ts && (mode == TsMode_CommonPsTs),
                rbGseRamp.Checked, rbGseFile.Checked, rbNoData.Checked);

            // entering data extraction (file source checked, mode changed) or a new file browsed
            if (psd && ((sender == rbFile) || (sender == cbTsMode) || (sender == btBrowse)))
            {
                System.ValueType TsInfo = null;
                int TsInfoSize = 0;
                if (AnalyseTsFile(FileName, ref TsInfo, ref TsInfoSize))
                    PopulateSvcSelComboBox(TsInfo, SvcId);
                else
                    SetNoProgsInScvSelComboBox();
            }
        }

        private void OnSelectedSvcChanged(object sender, EventArgs e)
        {
            int i = cbSvcSelPsd.SelectedIndex;
            // The bounds check covers no selection (-1) and a combo box left empty, as after
            // SetNoProgsInScvSelComboBox.
            if ((i >= 0) && (i < m_SvcIds.Count))
                SvcId = ((TsSvcIdPair)m_SvcIds[i]).SvcId;
        }

        private bool AnalyseTsFile(string file, ref System.ValueType tsInfo, ref int tsInfoSize)
        {
            // Only I/O, access and argument errors become false, and the combo box then shows no
            // programs; any other exception from the analysis reaches the caller.
            try
            {
                return new CTsAnalysis().Analyse(file, ref tsInfo, ref tsInfoSize);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return false;
            }
        }

        private void PopulateSvcSelComboBox(System.ValueType tsInfo, int svcId)
        {
            TTsInfo info = (TTsInfo)tsInfo;

            m_SvcIds.Clear();
            cbSvcSelPsd.Items.Clear();
            cbSvcSelPsd.Text = "";
            foreach (TTsProgram prog in info.Programs)
            {
                m_SvcIds.Add(new TsSvcIdPair(prog.SvcId, info.TsId));
                cbSvcSelPsd.Items.Add(String.Format("{0} {1}", prog.SvcId, prog.SvcName));
            }

            // Selects the entry whose SvcId equals svcId, and the last one if several match. With
            // SvcId at -1, as after browsing, nothing is selected unless a program carries -1.
            for (int i = 0; i < m_SvcIds.Count; i++)
                if (((TsSvcIdPair)m_SvcIds[i]).SvcId == svcId)
                    cbSvcSelPsd.SelectedIndex = i;
        }

        private void SetNoProgsInScvSelComboBox()
        {
            // Clearing m_SvcIds as well keeps it in step with the emptied item list.
            m_SvcIds.Clear();
            cbSvcSelPsd.Items.Clear();
            cbSvcSelPsd.Text = "no programs";
        }
    }
}
