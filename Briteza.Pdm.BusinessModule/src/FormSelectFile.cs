/*
 * Fills four checkbox list views with files from four subfolders of the application template
 * directory, then turns the checked files into new graph nodes for the caller. A caller can pass,
 * per type key, file names to leave out. On load, _initDate calls _FileGet once per folder. The
 * search box and tab changes call _SearchFile, which only hides or shows rows in the current tab.
 * After the dialog closes with OK, the caller reads ListSelectFile, which rebuilds the template
 * path of each checked file through _CreateFile.
 */
using Briteza.Base.Object;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormSelectFile : Form
    {
        /// <summary>
        /// Maps a type key such as "PdmDocumentRev" to file names to skip in that tab. With the
        /// parameterless constructor it stays empty, so every file is listed.
        /// </summary>
        Dictionary<string, IList<string>> m_dictTypeLstName = new Dictionary<string, IList<string>>();
        public FormSelectFile()
        {
            InitializeComponent();
        }

        public FormSelectFile(Dictionary<string, IList<string>> _dictTypeLstName)
        {
            InitializeComponent();
            // The caller's dictionary is kept by reference, not copied; a null here makes
            // ContainsKey throw during load, which the Load handler reports before closing the
            // form.
            m_dictTypeLstName = _dictTypeLstName;
        }

        private void FormSelectFile_Load(object sender, EventArgs e)
        {
            try
            {
                // Any failure while listing, such as an unreadable folder, is shown to the user
                // and the form closes instead of opening half filled.
                _initDate();
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
                this.Close();
            }
        }

        private void _initDate()
        {
            string strRootDir = Briteza.Base.Configuration.SinglePathMgr.GetInstance().GetTemplatePath_App();
            // Each folder name passed here must match the one _CreateFile gets for the same type
            // key, since the file's full path is rebuilt from it later.
            _FileGet(ulvDocFile, System.IO.Path.Combine(strRootDir, "普通文档"), "PdmDocumentRev");
            _FileGet(ulvDrawingFile, System.IO.Path.Combine(strRootDir, "图纸文档"), "PdmDrawingRev");
            _FileGet(ulv3DFile, System.IO.Path.Combine(strRootDir, "3D文档"), "Pdm3DDocumentRev");
            _FileGet(ulvCappFile, System.IO.Path.Combine(strRootDir, "工艺文档"), "PdmCappDocumentRev");
        }

        private void _FileGet(Infragistics.Win.UltraWinListView.UltraListView _ultraListView, string _strFilePath, string _strType)
        {
            // A missing folder is created, so a fresh install shows an empty tab instead of
            // failing on GetFiles.
            if (!System.IO.Directory.Exists(_strFilePath))
                System.IO.Directory.CreateDirectory(_strFilePath);
            IList<string> lstName = new List<string>();
            if (m_dictTypeLstName.ContainsKey(_strType))
                lstName = m_dictTypeLstName[_strType];
            System.IO.DirectoryInfo theFolder = new System.IO.DirectoryInfo(_strFilePath);
            System.IO.FileInfo[] dirInfo = theFolder.GetFiles();
            _ultraListView.BeginUpdate();
            foreach (System.IO.FileInfo fi in dirInfo)
            {
                // Exclusion is an exact match on the file name with its extension, so "a.docx" in
                // the list does not hide "a.doc".
                if (lstName.Contains(fi.Name)) continue;
                Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem();
                // The FileInfo is kept in Tag because _CreateFile needs the full file name, while
                // the shown value drops the extension.
                item.Tag = fi;
                item.Value = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
                Icon icon = Briteza.Base.DataHandler.IconHelper.GetIconByPathFile(fi.FullName, true);
                // Falls back to the system default icon when no icon can be read for the file.
                item.Appearance.Image = (icon == null) ? (Briteza.Base.DataHandler.IconHelper.GetSystemDefaultIcon(true)).ToBitmap() : icon.ToBitmap();
                _ultraListView.Items.Add(item);
                // Strips the leading dot: ".dwg" becomes "dwg", and a file with no extension gets
                // an empty string.
                item.SubItems["ext"].Value = fi.Extension.Length > 0 ? fi.Extension.Substring(1, fi.Extension.Length - 1) : string.Empty;
                // Size is the raw byte count as text, e.g. 2048 stays "2048", not "2 KB".
                item.SubItems["size"].Value = fi.Length.ToString();
                item.SubItems["time"].Value = fi.CreationTime.ToString("yyyy/MM/dd HH:mm:ss");
            }
            _ultraListView.EndUpdate();
        }

        /// <summary>
        /// Builds fresh nodes on every read, in tab order: plain documents, drawings, 3D, then
        /// process files. Search only hides rows, so checked rows hidden by a filter are still
        /// returned.
        /// </summary>
        public IList<Briteza.Base.Object.BritezaGraphNode> ListSelectFile
        {
            get
            {
                IList<Briteza.Base.Object.BritezaGraphNode> lstGraphNode = new List<Briteza.Base.Object.BritezaGraphNode>();
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in this.ulvDocFile.CheckedItems)
                {
                    Briteza.Base.Object.BritezaGraphNode graphNode = _CreateFile(item, "PdmDocumentRev", "普通文档");
                    lstGraphNode.Add(graphNode);
                }
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in this.ulvDrawingFile.CheckedItems)
                {
                    Briteza.Base.Object.BritezaGraphNode graphNode = _CreateFile(item, "PdmDrawingRev", "图纸文档");
                    lstGraphNode.Add(graphNode);
                }
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in this.ulv3DFile.CheckedItems)
                {
                    Briteza.Base.Object.BritezaGraphNode graphNode = _CreateFile(item, "Pdm3DDocumentRev", "3D文档");
                    lstGraphNode.Add(graphNode);
                }
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in this.ulvCappFile.CheckedItems)
                {
                    Briteza.Base.Object.BritezaGraphNode graphNode = _CreateFile(item, "PdmCappDocumentRev", "工艺文档");
                    lstGraphNode.Add(graphNode);
                }
                return lstGraphNode;
            }
        }

        private Briteza.Base.Object.BritezaGraphNode _CreateFile(Infragistics.Win.UltraWinListView.UltraListViewItem listitem, string _strType, string _strFilePath)
        {
            string strRootDir = Briteza.Base.Configuration.SinglePathMgr.GetInstance().GetTemplatePath_App();
            // Result is root/folder/file name, e.g. root, the drawing folder and "A.dwg" give the
            // file's path under that folder. The template root is read again rather than reused
            // from load.
            string strFilePath = System.IO.Path.Combine(strRootDir, _strFilePath, (listitem.Tag as System.IO.FileInfo).Name);
            Briteza.Base.Object.BritezaGraphNode graphNode = new Briteza.Base.Object.BritezaGraphNode
            {
                entity = new Briteza.Base.Object.BritezaObject
                {
                    type = _strType
                }
            };
            // All property values are set as strings, including the "0" life state and the "1"
            // create flag.
            graphNode.entity.SetPropVal("name", (listitem.Tag as System.IO.FileInfo).Name);
            graphNode.entity.SetPropVal("lifestate", "0");
            graphNode.entity.SetPropVal("fullpath", strFilePath);
            graphNode.entity.SetPropVal("create", "1");
            return graphNode;
        }

        private void btnSure_Click(object sender, EventArgs e)
        {
            // Setting DialogResult is what tells a ShowDialog caller to read ListSelectFile;
            // Cancel leaves the selection unread.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void btnOpenDir_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Briteza.Base.Configuration.SinglePathMgr.GetInstance().GetTemplatePath_App());
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTextEditorSearch_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            try
            {
                _SearchFile();
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTextEditorSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Enter runs the same filter that typing already applies through ValueChanged.
                if (e.KeyChar == '\r')
                {
                    _SearchFile();
                }
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Chooses the list by the selected tab's index, 0 to 3 in the order the tabs were added;
        /// any other index falls to the last branch. The match is a case-sensitive substring test
        /// on the shown name, so empty text shows every row again.
        /// </summary>
        private void _SearchFile()
        {
            //普通文档
            if (this.ultraTabControl1.SelectedTab.Index == 0)
            {
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in ulvDocFile.Items)
                {
                    item.Visible = item.Text.Contains(this.ultraTextEditorSearch.Text);
                }
            }
            //图纸图档
            else if (this.ultraTabControl1.SelectedTab.Index == 1)
            {
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in ulvDrawingFile.Items)
                {
                    item.Visible = item.Text.Contains(this.ultraTextEditorSearch.Text);
                }
            }
            //3D文档
            else if (this.ultraTabControl1.SelectedTab.Index == 2)
            {
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in ulv3DFile.Items)
                {
                    item.Visible = item.Text.Contains(this.ultraTextEditorSearch.Text);
                }
            }
            //工艺文档
            else
            {
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in ulvCappFile.Items)
                {
                    item.Visible = item.Text.Contains(this.ultraTextEditorSearch.Text);
                }
            }
        }

        private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            try
            {
                // Reapplies the current search text to the newly shown tab, since each list keeps
                // the visibility from its last filter.
                _SearchFile();
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTextEditorSearch_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                _SearchFile();
            }
            catch (Exception ex)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
