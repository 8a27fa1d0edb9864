/*
 * Finds document revisions with no linked file row, matches files in a user-chosen local folder to
 * them by name, then uploads each match and links it to its revision. On load, _InitData queries
 * the unlinked revisions once and _InitUIByData builds the tree and counters from that list. The
 * run handler needs both the list and the tree to be filled. Progress between runs is kept only on
 * the revision objects, as three extra properties: matched path, success flag and uploaded file
 * id. Reruns and the details pane both read these properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.WebServiceMgr.Common;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.Configuration;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// A single modal repair window. All of its state lives in the revision list and in the
    /// properties set on those revisions.
    /// </summary>
    public class FormPdmDocItrMissFileFix : BritezaForm
    {
        /// <summary>
        /// These three constants are property keys set on revision objects at run time.
        /// IsPropDefine on them tells which stage a revision has reached: matched, uploaded and
        /// linked, or neither.
        /// </summary>
        private const string m_str修复文件路径 = "*修复文件路径";
        private const string m_str修复成功 = "*修复成功";
        private const string m_str修复文件OBJID = "*修复文件OBJID";
        /// <summary>
        /// Stays null until _InitData runs at load. Every handler after load treats it as filled.
        /// </summary>
        private IList<BritezaObject> m_lstObjPdmDocItrNeedFix = null;

        public FormPdmDocItrMissFileFix()
        {
            InitializeComponent();
        }

        private void FormPdmDocItrMissFileFix_Load(object sender, EventArgs e)
        {
            try
            {
                // Setting ReadOnly makes a WinForms TextBox paint a grey background, so BackColor
                // is set to white again after it. ForeColor here overrides the colour set by the
                // designer.
                textBoxAllNum.ReadOnly = true;
                textBoxAllNum.ForeColor = Color.Black;
                textBoxAllNum.BackColor = Color.White;

                textBoxFixedNum.ReadOnly = true;
                textBoxFixedNum.ForeColor = Color.Lime;
                textBoxFixedNum.BackColor = Color.White;

                textBoxUnFixNum.ReadOnly = true;
                textBoxUnFixNum.ForeColor = Color.Red;
                textBoxUnFixNum.BackColor = Color.White;

                // Data must load before the UI because _InitUIByData reads the list. If the query
                // throws, the form shows the error and closes, so the run button is never reached
                // with a null list.
                _InitData();
                _InitUIByData();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                this.Close();
            }
        }

        private void btnSelFile_Click(object sender, EventArgs e)
        {
            // Picking a folder only fills the path box. The user can also type a path, which is
            // why the run handler checks the folder again.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择要修复上传文件的文件夹";
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // Cancel leaves the previous path unchanged.
                if (string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    MessageBox.Show("文件夹路径不能为空", "提示");
                    return;
                }
                else
                {
                    textBoxPathDir.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnDo_Click(object sender, EventArgs e)
        {
            try
            {
                // Directory.Exists returns false for an empty or invalid path, so an unset box
                // stops here.
                if (!Directory.Exists(textBoxPathDir.Text))
                {
                    MessageBox.Show(string.Format("修复文件夹路径不存在:{0}!", textBoxPathDir.Text));
                    return;
                }

                // Maps each revision matched in this run to the matching file name. Only its Count
                // is used after matching.
                Dictionary<BritezaObject, string> dic = new Dictionary<BritezaObject, string>();

                DirectoryInfo dir1 = new DirectoryInfo(textBoxPathDir.Text);
                // A revision that already carries a matched path is skipped, so pressing the
                // button again keeps the earlier match even if the folder has changed.
                foreach (BritezaObject obj in m_lstObjPdmDocItrNeedFix)
                {
                    if (!obj.IsPropDefine(m_str修复文件路径))
                    {
                        // The revision's stored file name is the only matching key, and the
                        // extension is included.
                        string propName = obj.GetPropVal("name");
                        // Only the top folder is searched, not subfolders. Names are compared
                        // ignoring case under the current culture, so "A.DWG" matches a revision
                        // named "a.dwg".
                        foreach (FileInfo fi1 in dir1.GetFiles())
                        {
                            if (string.Equals(propName, fi1.Name, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Dictionary.Add throws on a duplicate key, so if two files in one
                                // folder both match a revision's name, the whole run stops in the
                                // catch below before any upload.
                                dic.Add(obj, fi1.Name);
                                // The full path is stored on the revision, so uploading later
                                // reads it from the object rather than from the folder.
                                obj.SetPropVal(m_str修复文件路径, fi1.FullName);
                            }
                        }
                    }
                }

                // The dictionary only counts new matches. It returns early only when there are no
                // new matches and no earlier match is still waiting for a successful upload.
                if (dic.Count == 0 && !m_lstObjPdmDocItrNeedFix.Any(o => o.IsPropDefine(m_str修复文件路径) && !o.IsPropDefine(m_str修复成功)))
                {
                    MessageBox.Show(string.Format("当前选择的文件夹没有匹配到可修复的文件【按文件名称匹配】!"));
                    return;
                }

                // The log is appended on every run and never cleared.
                textBoxLog.Text += "\r\n===开始修复：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                textBoxLog.Text += "\r\n目录:" + textBoxPathDir.Text;
                int fixedNum = 0;
                // Numbers only the revisions uploaded in this run. Revisions skipped as already
                // fixed are not logged.
                int resultNo = 1;
                // The tree is walked instead of the list so each node's caption and colour can be
                // updated. Each node's Tag must hold a BritezaGraphNode whose entity is the
                // revision.
                foreach (UltraTreeNode node in ultraTreeMissItr.Nodes)
                {
                    BritezaObject objItr = (node.Tag as BritezaGraphNode).entity;
                    if (objItr.IsPropDefine(m_str修复文件路径))
                    {
                        // The success marker makes a rerun skip uploads already done but still
                        // count them. Without it, a second press would upload and link the same
                        // file again.
                        if (objItr.IsPropDefine(m_str修复成功))
                        {
                            fixedNum++;
                            continue;
                        }

                        // The file is uploaded before the link is persisted. If BatchDo then
                        // throws, the uploaded file stays unlinked and the revision is not marked,
                        // so the next run uploads it again.
                        BritezaObject objFile = FileUploadHelper.RawUpload(objItr.GetPropVal(m_str修复文件路径), null);

                        // The graph has the revision as its root and the new file as its child,
                        // joined through a link. This lets a single BatchDo call write the link
                        // row.
                        BritezaGraphNode objGItr = new BritezaGraphNode();
                        // Strategy codes 136 and 24 and the link type "PdmDocumentItrFile" are
                        // passed unchanged to the persistence call. The link type matches the
                        // table queried in _InitData.
                        objGItr.strategy = emBatchDoStrategy.eBatchNothing;
                        objGItr.entity = objItr;
                        BritezaGraphNode objGFile = new BritezaGraphNode();
                        objGFile.entity = objFile;
                        objGFile.relation = new BritezaLink();
                        objGFile.relation.lType = "PdmDocumentItrFile";
                        objGFile.strategy = emImportStrategy.EXPORTCHILDONLY;
                        objGItr.AddChildNode(objGFile);
                        BritezaGraph graph = new BritezaGraph();
                        graph.roots.Add(objGItr);
                        // A new manager is built for each revision, so each link is saved in its
                        // own BatchDo call.
                        WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                        mgr.BatchDo(null, graph, true);

                        // These markers are set only after BatchDo returns without throwing. The
                        // details pane reads the file id from them.
                        objItr.SetPropVal(m_str修复成功, "1");
                        objItr.SetPropVal(m_str修复文件OBJID, objFile.id.ToString());
                        // The caption prefix is added only once, because the success marker makes
                        // later runs skip this node.
                        node.Text = "【已修复】" + node.Text;
                        node.Override.NodeAppearance.BackColor = System.Drawing.Color.Green;
                        node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                        fixedNum++;

                        textBoxLog.Text += "\r\n【" + (resultNo++).ToString() + "】:（Itr:" + objItr.id.ToString() + ")(SysFile:" + objFile.id + ")路径:" + objItr.GetPropVal(m_str修复文件路径);
                    }
                }
                // fixedNum counts earlier successes as well as this run's. An exception during a
                // run skips these updates, so the counters keep their old values while the tree
                // already shows the nodes fixed before the failure.
                textBoxFixedNum.Text = fixedNum.ToString();
                // The unfixed count is the total minus the fixed count. For example, with 10
                // revisions and 3 fixed across all runs, it shows 7.
                int unFixNum = m_lstObjPdmDocItrNeedFix.Count - fixedNum;
                textBoxUnFixNum.Text = unFixNum.ToString();
                textBoxLog.Text += "\r\n===修复结束\r\n===========";
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        

        /// <summary>
        /// This loads every revision with no row in Pdm_DocumentItrFile. The list is read once,
        /// when the form loads, so revisions fixed during this session stay in the list and are
        /// tracked only by the property markers.
        /// </summary>
        private void _InitData()
        {
            // NOT IN against the link table's A_ObjID column picks every revision that no link row
            // points to.
            string sql = " select * from Pdm_DocumentItr where objid not in  ";
            sql += " ( ";
            sql += " select A_ObjID from Pdm_DocumentItrFile ";
            sql += " ) ";

            WebExecuteSqlMgr mgr = new WebExecuteSqlMgr(null);
            // The result is the complete work set for the life of the form. It is never queried
            // again.
            m_lstObjPdmDocItrNeedFix = mgr.ExecuteSql("PDM", sql);
        }

        private void _InitUIByData()
        {
            // Clears the details pane, because the old selection's nodes are about to be removed.
            textBoxShowSelPath.Text = "";
            // The unfixed box starts at 0 rather than the total. It only gets a real value after
            // the first run.
            textBoxAllNum.Text = m_lstObjPdmDocItrNeedFix.Count.ToString();
            textBoxFixedNum.Text = "0";
            textBoxUnFixNum.Text = "0";

            // The designer sets an ascending sort with a custom comparer, so node order need not
            // follow the query order. The run handler walks nodes, not list order, so this does
            // not matter there.
            ultraTreeMissItr.Nodes.Clear();
            foreach (BritezaObject obj in m_lstObjPdmDocItrNeedFix)
            {
                BritezaGraphNode jgn = new BritezaGraphNode();
                jgn.entity = obj;
                // Each node gets a graph node wrapping the revision. The run handler and the
                // selection handler both read that wrapper from the node's Tag.
                BritezaUltraTreeHelper.AddRootNode(jgn, this.ultraTreeMissItr, true);
            }
        }

        /// <summary>
        /// Shows details for the first selected node. The text is rebuilt on every selection, so it
        /// reflects the markers set by the latest run.
        /// </summary>
        private void ultraTreeMissItr_AfterSelect(object sender, SelectEventArgs e)
        {
            if (ultraTreeMissItr.SelectedNodes.Count > 0)
            {
                textBoxShowSelPath.Text = "";
                // Only the first selected node is shown.
                BritezaGraphNode jgn = ultraTreeMissItr.SelectedNodes[0].Tag as BritezaGraphNode;
                // A node whose Tag is not a graph node leaves the pane empty instead of throwing.
                if (null != jgn)
                {
                    string strShow = "【版次ID】" + jgn.entity.id.ToString();
                    strShow += "\r\n【版次文件名称】" + jgn.entity.GetPropVal("name");
                    // Both repair values are empty until a match or upload has set them.
                    strShow += "\r\n【修复文件ID】" + jgn.entity.GetPropVal(m_str修复文件OBJID);
                    strShow += "\r\n【修复文件本地路径】" + jgn.entity.GetPropVal(m_str修复文件路径);
                    textBoxShowSelPath.Text = strShow;
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The fixed-count box is given green here, but Load then
        /// replaces that colour. The tree's AfterSelect and the two button Click handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraTreeMissItr = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnDo = new System.Windows.Forms.Button();
            this.btnSelFile = new System.Windows.Forms.Button();
            this.textBoxPathDir = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAllNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxFixedNum = new System.Windows.Forms.TextBox();
            this.textBoxUnFixNum = new System.Windows.Forms.TextBox();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
            this.textBoxShowSelPath = new System.Windows.Forms.TextBox();
            this.groupBoxLog = new System.Windows.Forms.GroupBox();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeMissItr)).BeginInit();
            this.panelTop.SuspendLayout();
            this.groupBoxInfo.SuspendLayout();
            this.groupBoxFileInfo.SuspendLayout();
            this.groupBoxLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTreeMissItr
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeMissItr.Appearance = appearance1;
            this.ultraTreeMissItr.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeMissItr.HideSelection = false;
            this.ultraTreeMissItr.Location = new System.Drawing.Point(12, 109);
            this.ultraTreeMissItr.Name = "ultraTreeMissItr";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeMissItr.Override = override1;
            this.ultraTreeMissItr.Scrollable = (Infragistics.Win.UltraWinTree.Scrollbar)4;
            this.ultraTreeMissItr.Size = new System.Drawing.Size(343, 479);
            this.ultraTreeMissItr.TabIndex = 0;
            this.ultraTreeMissItr.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeMissItr_AfterSelect);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.btnDo);
            this.panelTop.Controls.Add(this.btnSelFile);
            this.panelTop.Controls.Add(this.textBoxPathDir);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(663, 103);
            this.panelTop.TabIndex = 1;
            // 
            // btnDo
            // 
            this.btnDo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDo.Location = new System.Drawing.Point(15, 67);
            this.btnDo.Name = "btnDo";
            this.btnDo.Size = new System.Drawing.Size(90, 30);
            this.btnDo.TabIndex = 3;
            this.btnDo.Text = "开始修复(&R)";
            this.btnDo.UseVisualStyleBackColor = true;
            this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
            // 
            // btnSelFile
            // 
            this.btnSelFile.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSelFile.Location = new System.Drawing.Point(561, 34);
            this.btnSelFile.Name = "btnSelFile";
            this.btnSelFile.Size = new System.Drawing.Size(90, 30);
            this.btnSelFile.TabIndex = 2;
            this.btnSelFile.Text = "选择文件夹(&F)";
            this.btnSelFile.UseVisualStyleBackColor = true;
            this.btnSelFile.Click += new System.EventHandler(this.btnSelFile_Click);
            // 
            // textBoxPathDir
            // 
            this.textBoxPathDir.Location = new System.Drawing.Point(15, 39);
            this.textBoxPathDir.Name = "textBoxPathDir";
            this.textBoxPathDir.Size = new System.Drawing.Size(540, 21);
            this.textBoxPathDir.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(437, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择本地文件夹，搜索该文件夹(不含子文件夹)下文件按照【文件名称】匹配修复";
            // 
            // textBoxAllNum
            // 
            this.textBoxAllNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxAllNum.Location = new System.Drawing.Point(112, 23);
            this.textBoxAllNum.Name = "textBoxAllNum";
            this.textBoxAllNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxAllNum.TabIndex = 3;
            this.textBoxAllNum.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "本次需处理数：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "已修复版次数：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "未修复版次数：";
            // 
            // textBoxFixedNum
            // 
            this.textBoxFixedNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFixedNum.ForeColor = System.Drawing.Color.Green;
            this.textBoxFixedNum.Location = new System.Drawing.Point(112, 62);
            this.textBoxFixedNum.Name = "textBoxFixedNum";
            this.textBoxFixedNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxFixedNum.TabIndex = 7;
            this.textBoxFixedNum.Text = "0";
            // 
            // textBoxUnFixNum
            // 
            this.textBoxUnFixNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxUnFixNum.ForeColor = System.Drawing.Color.Red;
            this.textBoxUnFixNum.Location = new System.Drawing.Point(112, 99);
            this.textBoxUnFixNum.Name = "textBoxUnFixNum";
            this.textBoxUnFixNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxUnFixNum.TabIndex = 8;
            this.textBoxUnFixNum.Text = "0";
            // 
            // groupBoxInfo
            // 
            this.groupBoxInfo.Controls.Add(this.label3);
            this.groupBoxInfo.Controls.Add(this.textBoxUnFixNum);
            this.groupBoxInfo.Controls.Add(this.textBoxAllNum);
            this.groupBoxInfo.Controls.Add(this.textBoxFixedNum);
            this.groupBoxInfo.Controls.Add(this.label2);
            this.groupBoxInfo.Controls.Add(this.label4);
            this.groupBoxInfo.Location = new System.Drawing.Point(361, 109);
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.Size = new System.Drawing.Size(290, 131);
            this.groupBoxInfo.TabIndex = 9;
            this.groupBoxInfo.TabStop = false;
            this.groupBoxInfo.Text = "修复信息";
            // 
            // groupBoxFileInfo
            // 
            this.groupBoxFileInfo.Controls.Add(this.textBoxShowSelPath);
            this.groupBoxFileInfo.Location = new System.Drawing.Point(361, 246);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.Size = new System.Drawing.Size(289, 128);
            this.groupBoxFileInfo.TabIndex = 10;
            this.groupBoxFileInfo.TabStop = false;
            this.groupBoxFileInfo.Text = "当前选择节点修复本地文件路径";
            // 
            // textBoxShowSelPath
            // 
            this.textBoxShowSelPath.Location = new System.Drawing.Point(18, 21);
            this.textBoxShowSelPath.Multiline = true;
            this.textBoxShowSelPath.Name = "textBoxShowSelPath";
            this.textBoxShowSelPath.ReadOnly = true;
            this.textBoxShowSelPath.Size = new System.Drawing.Size(265, 101);
            this.textBoxShowSelPath.TabIndex = 0;
            // 
            // groupBoxLog
            // 
            this.groupBoxLog.Controls.Add(this.textBoxLog);
            this.groupBoxLog.Location = new System.Drawing.Point(361, 380);
            this.groupBoxLog.Name = "groupBoxLog";
            this.groupBoxLog.Size = new System.Drawing.Size(290, 208);
            this.groupBoxLog.TabIndex = 11;
            this.groupBoxLog.TabStop = false;
            this.groupBoxLog.Text = "日志信息";
            // 
            // textBoxLog
            // 
            this.textBoxLog.Location = new System.Drawing.Point(18, 21);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(266, 181);
            this.textBoxLog.TabIndex = 0;
            // 
            // FormPdmDocItrMissFileFix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(663, 600);
            this.Controls.Add(this.groupBoxLog);
            this.Controls.Add(this.groupBoxFileInfo);
            this.Controls.Add(this.groupBoxInfo);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.ultraTreeMissItr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPdmDocItrMissFileFix";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PDM文档版次修复丢失文件";
            this.Load += new System.EventHandler(this.FormPdmDocItrMissFileFix_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeMissItr)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupBoxInfo.ResumeLayout(false);
            this.groupBoxInfo.PerformLayout();
            this.groupBoxFileInfo.ResumeLayout(false);
            this.groupBoxFileInfo.PerformLayout();
            this.groupBoxLog.ResumeLayout(false);
            this.groupBoxLog.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls. Only the path box, counters, log, details box and tree are
        /// read or written by the handlers.
        /// </summary>
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button btnSelFile;
        private System.Windows.Forms.TextBox textBoxPathDir;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxAllNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxFixedNum;
        private System.Windows.Forms.TextBox textBoxUnFixNum;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private System.Windows.Forms.TextBox textBoxShowSelPath;
        private System.Windows.Forms.GroupBox groupBoxLog;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.Button btnDo;
        /// <summary>
        /// Holds one root node per unlinked revision. The run handler updates captions and colours
        /// through this tree.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeMissItr;
    }
}
