/*
 * Shows a workflow task's comments in a scrolling panel and lets the user add a comment with file
 * attachments or delete one. The constructor stores the incoming task, builds the controls, then
 * looks up the matching SysTask record by the task's wfinstanceid. That record, kept in
 * m_jobjSysTask, is the anchor for every later comment read, add and delete. The list holds the
 * SysTask's stored comments, each with a delete handler, plus the non-empty processing notes from
 * the workflow engine. Staged attachments exist only as controls in panelAttach until the add
 * button saves the comment and links their paths to it, after which the whole list is rebuilt from
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;//网络服务
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;//全局设置
using Briteza.ThirdParty.ChromeControl;
using Briteza.Workflow.WebServiceMgr;
using System.Diagnostics;
using System.Linq;

namespace Briteza.Workflow.CommonUI
{
    public class FormTaskComment : BritezaForm
    {
        /// <summary>
        /// Set once by _GetSysTask and stays null when no task was passed in; comment queries, new
        /// comments and the delete graph all use this record.
        /// </summary>
        private BritezaObject m_jobjSysTask = null;//从Task得到的SysTask（workflow1）
        /// <summary>
        /// Task handed to the constructor: its wfinstanceid selects both the SysTask and the engine
        /// notes, and its fk_flow is passed to each ControlComment.
        /// </summary>
        private BritezaObject m_currentTask = null;//从流程中带入的任务（workflow2）

        private System.Windows.Forms.Panel panelAddComment;
        private System.Windows.Forms.Button btnAttch;
        private System.Windows.Forms.Button buttonAddComment;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Holds both CtrlComment rows for stored comments and ControlComment rows for engine
        /// notes; it is cleared and refilled on each load.
        /// </summary>
        private System.Windows.Forms.Panel panelComments;
        /// <summary>
        /// Staging area for attachments not yet saved: each child is a ControlAttachment whose Tag
        /// is read as its file path, and both the duplicate check and _CheckComment look at these
        /// children.
        /// </summary>
        private System.Windows.Forms.Panel panelAttach;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormTaskComment(BritezaObject _objTask)
        {
            m_currentTask = _objTask;
            InitializeComponent();
            // Runs service calls inside the constructor with no try. A failed lookup or a task
            // with no SysTask throws out of new FormTaskComment.
            _InitFormTaskComment();
            
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void _InitFormTaskComment()
        {
            //得到SysTask
            _GetSysTask();

            //得到SysComment，生成控件
            WebWorkflowMgr webworkflow = new WebWorkflowMgr(null);
            // Same load sequence as _GetTaskComments: query the stored comments, clear the panel,
            // add one CtrlComment per record wired to the delete handler, then append the engine
            // notes.
            IList<BritezaObject> listComment = webworkflow.GetComments(m_jobjSysTask);

            panelComments.Controls.Clear();
            foreach (BritezaObject jobj in listComment)
            {
                CtrlComment comment = new CtrlComment(jobj)
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    Visible = true
                };
                // Only these rows get a delete handler; the rows added by _AddHandlingComments are
                // added without one.
                comment.DeleteComment += comment_DeleteComment;
                panelComments.Controls.Add(comment);
            }
            _AddHandlingComments();
        }

        /// <summary>
        /// 流程中各节点的处理意见（引擎的处理记录中有意见的；一次处理的提交、发送各记一条，只显示一次），每条一个 ControlComment，本人可删除
        /// </summary>
        private void _AddHandlingComments()
        {
            // Keeps records whose msg is not the empty string, groups them by empfrom, rdt and msg
            // joined with '|', and shows the first of each group. Example: two records from
            // employee a at time t1 that both say ok share the key a|t1|ok and give one row.
            // int.Parse throws if wfinstanceid is not an integer.
            foreach (BritezaObject jobj in new WebWorkflowMgr(null).GetTaskComment(int.Parse(m_currentTask.GetPropVal("wfinstanceid"))).Where(o => o.GetPropVal("msg") != "")
                .GroupBy(o => o.GetPropVal("empfrom") + "|" + o.GetPropVal("rdt") + "|" + o.GetPropVal("msg")).Select(g => g.First()))
            {
                panelComments.Controls.Add(new ControlComment(jobj, m_currentTask.GetPropVal("fk_flow")) { Dock = DockStyle.Top });
            }
        }

        /// <summary>
        /// 加载附件
        /// </summary>
        private void btnAttch_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Title = "添加附件",
                    RestoreDirectory = false,
                    Multiselect = true,
                };
                // Cancel or an empty selection leaves the staged files unchanged.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.FileNames.Count() > 0)
                {
                    // Snapshot of the paths already staged, taken once before the loop; a path
                    // picked again is skipped by exact, case-sensitive string match.
                    List<string> listExsitFiles = _GetExsitFiles();
                    foreach (string filename in dialog.FileNames)
                    {
                        if (listExsitFiles.Contains(filename))
                        {
                            continue;
                        }
                        ControlAttachment newAttach = new ControlAttachment(filename)
                        {
                            Dock = DockStyle.Top,
                            Visible = true,
                        };
                        // The click handler reveals the file in Explorer; the delete handler only
                        // unstages it, and nothing on the server changes.
                        newAttach.ClickAttachment += newAttach_ClickAttachment;
                        newAttach.DeleteAttachment += newAttach_DeleteAttachment;
                        panelAttach.Controls.Add(newAttach);
                    }
                    // Allows 24 px per staged file, and MinimumSize keeps the panel at least 32 px
                    // high, so one file gives 32 px and three give 72 px.
                    panelAttach.Height = 24 * panelAttach.Controls.Count;
                    panelAttach.Visible = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 添加新评论
        /// </summary>
        private void buttonAddComment_Click(object sender, EventArgs e)
        {
            try
            {
                //验证数据有效才被保存
                if (!_CheckComment())
                {
                    // With no text and no staged file, the method returns without a message and
                    // without a server call.
                    return;
                }
                //新增评论
                WebWorkflowMgr webworkflow = new WebWorkflowMgr(null);
                // The comment is saved first, and the record it returns is what the staged files
                // are linked to under SysTaskCommentAttachmentLink. If linking throws, the comment
                // stays saved while the text box and staged files are kept.
                BritezaObject commentObject = webworkflow.AddComment(m_jobjSysTask, textBoxComment.Text);

                //批量添加附件
                List<string> listFilePath = new List<string>();
                foreach (Control c in panelAttach.Controls)
                {
                    if (c is ControlAttachment)
                    {
                        // Each staged control's Tag is read as its file path.
                        string filepath = (c as ControlAttachment).Tag as string;
                        listFilePath.Add(filepath);
                    }
                }
                AttachmentHelper.AddAttachmentFiles(commentObject, "SysTaskCommentAttachmentLink", listFilePath);

                //重新生成评论
                textBoxComment.Text = "";//清空之前输入的评论
                panelAttach.Controls.Clear();//清空附件
                panelAttach.Visible = false;//附件隐藏
                // Rebuilds the list from the server so the new comment shows among the stored
                // ones.
                _GetTaskComments();//重新生成评论
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 用来检测文件是否已经添加过的
        /// </summary>
        private List<string> _GetExsitFiles()
        {
            List<string> listExsitFiles = new List<string>();
            foreach (Control ctl in panelAttach.Controls)
            {
                // The cast is not checked, so this relies on btnAttch_Click being the only code
                // that adds children to panelAttach.
                listExsitFiles.Add((ctl as ControlAttachment).Tag as string);
            }
            return listExsitFiles;
        }

        /// <summary>
        /// 附件点击事件，当点击文件名左键时触发，在资源管理器中定位文件
        /// </summary>
        private void newAttach_ClickAttachment(object sender, EventArgs e)
        {
            try
            {
                ControlAttachment newAttach = sender as ControlAttachment;
                string filePath = newAttach.Tag as string;
                // Explorer's /select switch opens the containing folder with the file highlighted;
                // the quotes keep paths with spaces intact.
                Process.Start("Explorer", "/select,\"" + filePath + "\"");
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 附件点击时间，当点击文件名的小X时触发
        /// </summary>
        private void newAttach_DeleteAttachment(object sender, EventArgs e)
        {
            try
            {
                ControlAttachment newAttach = sender as ControlAttachment;
                panelAttach.Controls.Remove(newAttach);
                // Uses the same 24 px per file as adding. Removing the last file asks for 0 px,
                // which MinimumSize raises to 32, and the panel stays visible.
                panelAttach.Height = 24 * panelAttach.Controls.Count;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 验证添加的评论的有效性
        /// </summary>
        private bool _CheckComment()
        {
            //检查文本框
            string comment = textBoxComment.Text;

            //检查附件
            int attachment = panelAttach.Controls.Count;
            // Text made only of whitespace counts as a comment, and an empty box with at least one
            // staged file also passes.
            if (string.IsNullOrEmpty(comment) && attachment == 0)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// 获取评论，生成界面元素
        /// </summary>
        private void _GetTaskComments()
        {
            //得到SysComment，生成控件
            WebWorkflowMgr webworkflow = new WebWorkflowMgr(null);
            IList<BritezaObject> listComment = webworkflow.GetComments(m_jobjSysTask);

            panelComments.Controls.Clear();
            foreach (BritezaObject jobj in listComment)
            {
                CtrlComment comment = new CtrlComment(jobj)
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    Visible = true
                };
                comment.DeleteComment += comment_DeleteComment;
                panelComments.Controls.Add(comment);
            }
            _AddHandlingComments();
        }

        /// <summary>
        /// 点击删除评论
        /// </summary>
        private void comment_DeleteComment(object sender, EventArgs e)
        {
            try
            {
                CtrlComment comment = sender as CtrlComment;
                //先删除comment内的附件
                foreach (BritezaGraphNode jgNode in comment.ListgnodeAttachment)
                {
                    // Attachments are deleted first, one call per node. An exception at any step
                    // skips the remaining steps and leaves the row on screen.
                    AttachmentHelper.DeleteAttachment(jgNode);
                }

                //删除comment以及与systask的关系
                BritezaObject jobjComment = comment.Tag as BritezaObject;
                WebPersistenceMgr persistenceMgr = new WebPersistenceMgr(null);
                // Builds a one-edge graph with the SysTask as root and the comment as its child,
                // each node with its own strategy value, and sends it in a single BatchDo call.
                BritezaGraphNode jgNode_LeftRoot = new BritezaGraphNode
                {
                    entity = m_jobjSysTask,
                    strategy = 0x88, //逻辑删除
                };
                BritezaGraphNode jgNode_Right = new BritezaGraphNode
                {
                    entity = jobjComment,
                    strategy = 0x44, //逻辑删除
                };
                jgNode_LeftRoot.children.Add(jgNode_Right);
                BritezaGraph jgraph = new BritezaGraph();
                jgraph.roots.Add(jgNode_LeftRoot);
                persistenceMgr.BatchDo(null, jgraph, true);

                //界面删除(panelComments)
                panelComments.Controls.Remove(comment);//删除itemcontrol      
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #region 工具性函数
        /// <summary>
        /// 取得Task对应的SysTask（workflow1）
        /// </summary>
        private void _GetSysTask()
        {
            //没有输入的时候就啥都不做了
            if (m_currentTask == null)
            {
                // With no task there is nothing to query, and m_jobjSysTask stays null.
                return;
            }
            WebQueryMgr webquerymg = new WebQueryMgr(null);
            #region 查询，构建过滤器
            List<BritezaFilterItem> listFilterItems = new List<BritezaFilterItem>();

            // Single equality filter that matches SysTask.WF_WORKID against the task's
            // wfinstanceid, passed as the raw property string.
            BritezaFilterItem filter = new BritezaFilterItem
            {
                logic = emCONDITIONLOGIC.AND,
                op = emCONDITIONOP.EQUAL,
                propName = "WF_WORKID",
                propValue = m_currentTask.GetPropVal("wfinstanceid"),//注意这里用的是WorkFlow1的id
            };
            listFilterItems.Add(filter);

            #endregion
            IList<BritezaObject> listjobj = webquerymg.QueryObject<BritezaObject>("SysTask", listFilterItems, null);

            // At least one SysTask must match. Zero matches throw, with the task's JSON
            // in the message.
            if (listjobj.Count == 0)
            {
                throw new Exception("当前任务在sys_task中找不到对应关系！\r\n" + m_currentTask.ToJson());
            }
            //这里默认只取第一个，毕竟wfInstance:task=1:n
            m_jobjSysTask = listjobj.First();//拥有ns:BRITEZA.WxTask的类型属性
        }
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// Docks the button bar at the very bottom and the text box with its attachment strip just
        /// above it, and lets the comment list fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelAddComment = new System.Windows.Forms.Panel();
            this.btnAttch = new System.Windows.Forms.Button();
            this.buttonAddComment = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelComments = new System.Windows.Forms.Panel();
            this.panelAttach = new System.Windows.Forms.Panel();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelAddComment.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAddComment
            // 
            this.panelAddComment.Controls.Add(this.btnAttch);
            this.panelAddComment.Controls.Add(this.buttonAddComment);
            this.panelAddComment.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAddComment.Location = new System.Drawing.Point(0, 379);
            this.panelAddComment.Name = "panelAddComment";
            this.panelAddComment.Size = new System.Drawing.Size(599, 32);
            this.panelAddComment.TabIndex = 6;
            // 
            // btnAttch
            // 
            this.btnAttch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAttch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAttch.Location = new System.Drawing.Point(407, 1);
            this.btnAttch.Name = "btnAttch";
            this.btnAttch.Size = new System.Drawing.Size(90, 30);
            this.btnAttch.TabIndex = 2;
            this.btnAttch.Text = "添加附件(&A)";
            this.btnAttch.UseVisualStyleBackColor = true;
            this.btnAttch.Click += new System.EventHandler(this.btnAttch_Click);
            // 
            // buttonAddComment
            // 
            this.buttonAddComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddComment.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonAddComment.Location = new System.Drawing.Point(503, 1);
            this.buttonAddComment.Name = "buttonAddComment";
            this.buttonAddComment.Size = new System.Drawing.Size(90, 30);
            this.buttonAddComment.TabIndex = 0;
            this.buttonAddComment.Text = "添加评论(&C)";
            this.buttonAddComment.UseVisualStyleBackColor = true;
            this.buttonAddComment.Click += new System.EventHandler(this.buttonAddComment_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panelComments);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(599, 279);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // panelComments
            // 
            this.panelComments.AutoScroll = true;
            this.panelComments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelComments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelComments.Location = new System.Drawing.Point(3, 17);
            this.panelComments.Name = "panelComments";
            this.panelComments.Padding = new System.Windows.Forms.Padding(3);
            this.panelComments.Size = new System.Drawing.Size(593, 259);
            this.panelComments.TabIndex = 1;
            // 
            // panelAttach
            // 
            this.panelAttach.AutoScroll = true;
            this.panelAttach.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAttach.Location = new System.Drawing.Point(0, 66);
            this.panelAttach.MinimumSize = new System.Drawing.Size(0, 32);
            this.panelAttach.Name = "panelAttach";
            this.panelAttach.Size = new System.Drawing.Size(597, 32);
            this.panelAttach.TabIndex = 7;
            // 
            // textBoxComment
            // 
            this.textBoxComment.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.textBoxComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxComment.Location = new System.Drawing.Point(0, 0);
            this.textBoxComment.Multiline = true;
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(597, 66);
            this.textBoxComment.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.textBoxComment);
            this.panel1.Controls.Add(this.panelAttach);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 279);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(599, 100);
            this.panel1.TabIndex = 0;
            // 
            // FormTaskComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 411);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelAddComment);
            this.Name = "FormTaskComment";
            this.Text = "评论";
            this.panelAddComment.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
