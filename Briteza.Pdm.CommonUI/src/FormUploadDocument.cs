/*
 * Uploads local files and folders as documents of one type under a target folder or part node. The
 * dialog owns the check-box tree and the extension panel, and Factory_Upload does the work on
 * them. On Load, the factory gets the document type, loads the initial paths into the tree and
 * creates the extension controls. The Add buttons feed more paths through the same loader. Upload
 * merges every extension control's result into one object and passes it, with the step parameters,
 * to DoUpload. The returned graph is kept in ResultGraph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Assistant;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传文档对话框：把本地文件、文件夹上传到一个文件夹或零件下（一种文档类型）。
    /// 树中勾选要上传的内容（可再添加文件、文件夹），下方是导入配置给出的扩展控件；确定后由 Factory_Upload 执行上传流水线，
    /// 成功后 DialogResult.OK，ResultGraph 为保存后的图。
    /// </summary>
    public class FormUploadDocument : BritezaForm
    {
        /// <summary>
        /// This is the node the documents go under. Its entity's label becomes part of the title on
        /// Load.
        /// </summary>
        readonly BritezaGraphNode m_jnodeTarget;
        readonly string m_strDocType;
        readonly IList<string> m_lstPath;
        readonly FilterManager m_filterMgr;
        readonly Dictionary<string, object> m_dctParam;
        readonly UltraTree m_tree = new UltraTree { Dock = DockStyle.Fill };
        /// <summary>
        /// AutoSize lets the panel grow past its 40 px height when the extension controls need more
        /// room.
        /// </summary>
        readonly FlowLayoutPanel m_panelExtend = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.LeftToRight, AutoSize = true };
        readonly Factory_Upload m_factory;
        /// <summary>
        /// This starts empty so an upload never sees null, even if Load failed before the controls
        /// were created.
        /// </summary>
        IList<BaseControl_Upload> m_lstCtrl = new List<BaseControl_Upload>();

        /// <summary>保存后的图</summary>
        public BritezaGraph ResultGraph { get; private set; }

        /// <param name="_jnodeTarget">上传目标：PdmFolder 或 PlmPart 节点</param>
        /// <param name="_strDocType">文档类型：PdmDocumentRev / PdmDrawingRev / PdmCappDocumentRev / Pdm3DDocumentRev</param>
        /// <param name="_lstPath">初始的本地文件、文件夹（可为 null）</param>
        /// <param name="_filterMgr">本地文件过滤（可为 null）</param>
        /// <param name="_dctParam">传给各上传步骤的参数（可为 null）</param>
        /// <param name="_strExtend">扩展名：选用导入配置 ..._Upload_{扩展名}</param>
        public FormUploadDocument(BritezaGraphNode _jnodeTarget, string _strDocType, IList<string> _lstPath = null, FilterManager _filterMgr = null,
            Dictionary<string, object> _dctParam = null, string _strExtend = "")
        {
            m_jnodeTarget = _jnodeTarget;
            m_strDocType = _strDocType;
            // Null path lists and null parameter maps become empty ones, so later calls never
            // receive null.
            m_lstPath = _lstPath ?? new List<string>();
            m_filterMgr = _filterMgr;
            m_dctParam = _dctParam ?? new Dictionary<string, object>();
            Text = "上传文档";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(640, 520);
            // Tree nodes get check boxes, which is how the user marks what to upload.
            m_tree.Override.NodeStyle = NodeStyle.CheckBox;
            // The factory gets the form, the extension name, the target and the tree it fills and
            // reads.
            m_factory = new Factory_Upload(this, _strExtend, m_jnodeTarget, m_tree);

            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            Button btnAddFile = new Button { Text = "添加文件...", Width = 100 };
            Button btnAddFolder = new Button { Text = "添加文件夹...", Width = 100 };
            btnAddFile.Click += _BtnAddFile_Click;
            btnAddFolder.Click += _BtnAddFolder_Click;
            panelTop.Controls.Add(btnAddFile);
            panelTop.Controls.Add(btnAddFolder);

            FlowLayoutPanel panelBtn = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            Button btnOK = new Button { Text = "上传", Width = 80 };
            btnOK.Click += _BtnOK_Click;
            panelBtn.Controls.Add(btnCancel);
            panelBtn.Controls.Add(btnOK);

            Controls.Add(m_tree);
            Controls.Add(panelTop);
            Controls.Add(m_panelExtend);
            Controls.Add(panelBtn);
            CancelButton = btnCancel;
            Load += _FormUploadDocument_Load;
        }

        private void _FormUploadDocument_Load(object sender, EventArgs e)
        {
            try
            {
                // The document type is set before the first paths are loaded and before the
                // extension controls are built. Any failure here shows the error and closes the
                // form.
                m_factory.SetFolderAndDocType(m_strDocType);
                Text = "上传文档：" + new BritezaObjectRef(m_jnodeTarget.entity).GetLabel();
                m_factory.LoadLocalPaths(m_lstPath, m_filterMgr);
                m_lstCtrl = m_factory.CreateExtendControls();
                foreach (BaseControl_Upload ctrl in m_lstCtrl)
                {
                    // Docking is cleared so the controls flow left to right in the panel instead
                    // of filling it.
                    ctrl.Dock = DockStyle.None;
                    m_panelExtend.Controls.Add(ctrl);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                Close();
            }
        }

        private void _BtnAddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Multiselect = true, Title = "选择要上传的文件" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // All chosen files go through the same loader and filter as the initial paths.
                    _AddPaths(dlg.FileNames);
                }
            }
        }

        private void _BtnAddFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = "选择要上传的文件夹" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    _AddPaths(new[] { dlg.SelectedPath });
                }
            }
        }

        private void _AddPaths(IList<string> _lstPath)
        {
            try
            {
                // A load error is shown but keeps the dialog open with the paths already added.
                m_factory.LoadLocalPaths(_lstPath, m_filterMgr);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Each extension control's GetResult is merged into one object before the upload.
                // If the upload throws, the dialog stays open, ResultGraph is unchanged and the
                // error is shown.
                ResultGraph = m_factory.DoUpload(MergeControlResult(m_lstCtrl.Select(o => o.GetResult())), m_dctParam);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // The cursor is restored whether the upload succeeded or failed.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 合并各扩展控件的结果（属性名不变；后面的覆盖前面的）为步骤读取的 controlResult。
        /// 提取控件的 NeedExtract 即各步骤读取的 Extract。
        /// </summary>
        public static object MergeControlResult(IEnumerable<object> _results)
        {
            // Example: merging {NeedExtract = true, A = 1} and then an object with property A = 2
            // gives A = 2, NeedExtract = true and Extract = true. Null results are skipped.
            IDictionary<string, object> dct = new ExpandoObject();
            foreach (object result in _results.Where(o => o != null))
            {
                // Dictionary results, including ExpandoObject ones, are copied entry by entry;
                // later keys overwrite earlier ones.
                IDictionary<string, object> dctResult = result as IDictionary<string, object>;
                if (dctResult != null)
                {
                    foreach (KeyValuePair<string, object> kv in dctResult) dct[kv.Key] = kv.Value;
                    continue;
                }
                // Other results contribute every public, non-indexed instance property by name.
                foreach (PropertyInfo pi in result.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(o => o.GetIndexParameters().Length == 0))
                {
                    dct[pi.Name] = pi.GetValue(result, null);
                }
            }
            // NeedExtract is copied to Extract only when no control supplied Extract itself.
            if (dct.ContainsKey("NeedExtract") && !dct.ContainsKey("Extract"))
            {
                dct["Extract"] = dct["NeedExtract"];
            }
            return dct;
        }
    }
}
