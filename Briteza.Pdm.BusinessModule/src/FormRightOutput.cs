/*
 * Builds two permission reports from the server's role data, one for each button on a small fixed
 * dialog. Both buttons load every SysRole and read each role's enabled SysRoleWithFunc rows
 * through _GetRoleRights. Each right becomes a property name made from its app, its class or
 * domain, and its function, and that property is set to "√" on the row object. The role report has
 * one row per role, carrying its members' names. The person report has one row per role-member
 * link, carrying the role name. Rows hang under one root node and go to ReportHandler by report
 * name, and a returned path lets the user open the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Pdm.Report;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Object;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.BusinessModule
{
    public class FormRightOutput : BritezaForm
    {
        public FormRightOutput()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private void btnRoleConfirm_Click(object sender, EventArgs e)
        {
            // The rows come back already marked with member names and right flags; the graph below
            // only wraps them for the report.
            List<BritezaObject> listAll = _GetAllRoles();
            BritezaGraph graphInfo = new BritezaGraph();
            // The root holds an empty object, and each role becomes one child node in query order,
            // so the report reads the roles as the root's children.
            BritezaGraphNode node = new BritezaGraphNode();
            node.entity = new BritezaObject();
            foreach (var item in listAll)
            {
                node.AddChildNode(new BritezaGraphNode() { entity = item });
            }
            graphInfo.roots.Add(node);
            string reportName = "RoleRightReport";
            ReportHandler handler = new ReportHandler();
            string filePath = handler.ReportPrint(graphInfo, null, reportName, "", "");
            // Only a non-empty returned path counts as success; a null or empty result ends the
            // click with no message.
            if (filePath != null && filePath.Length > 0)
            {
                if (BritezaFormMessage.Show("输出报表成功，是否打开报表", emMessageType.Question) == DialogResult.Yes)
                {
                    // The written report is opened only after the user answers Yes.
                    System.Diagnostics.Process.Start(filePath);
                }
            }
            
        }

        /// <summary>
        /// 获取角色的权限列表
        /// </summary>
        private List<BritezaObject> _GetAllRoles()
        {
            // One WebQueryMgr serves the role query and every per-role member query below.
            WebQueryMgr qMgr = new WebQueryMgr();
            List<BritezaObject> listAllRole = qMgr.QueryObject<BritezaObject>("SysRole", null, null).ToList();

            foreach (var old in listAllRole)
            {
                //人员
                List<string> listName = new List<string>();
                // This reads the first root of the role's SysRolePerson graph and takes each
                // child's name, so the query must return at least one root. A role with no members
                // gets an empty person string.
                foreach (var node in qMgr.QueryObjectGraph(null, old, new List<string>() { "SysRolePerson" }).roots[0].children)
                {
                    listName.Add(node.entity.GetPropVal("name"));
                }
                // Names are joined with "、"; for example, members A and B give "A、B".
                old.SetPropVal("person", string.Join("、", listName));

                //权限
                List<BritezaObject> listAllRight = _GetRoleRights(old);
                foreach (var right in listAllRight)
                {
                    string app = right.GetPropVal(@"app");
                    string cls = right.GetPropVal(@"class");
                    // An empty class falls back to the value stored in domain.
                    if (cls == string.Empty)
                    {
                        cls = right.GetPropVal(@"domain");
                    }
                    string func = right.GetPropVal(@"func");
                    List<string> listFlag = new List<string>();
                    if (app != string.Empty)
                    {
                        listFlag.Add(app);
                    }
                    if (cls != string.Empty)
                    {
                        listFlag.Add(cls);
                    }
                    if (func != string.Empty)
                    {
                        listFlag.Add(func);
                    }
                    // Non-empty parts are kept in app, class, function order and joined with "_".
                    // For example, app "A", an empty class, domain "M" and func "F" give the flag
                    // "A_M_F". A right with all three parts empty sets nothing, and a repeated
                    // right sets the same flag again.
                    if (listFlag.Any())
                    {
                        string rightFlag = string.Join(@"_",listFlag);
                        old.SetPropVal(rightFlag, "√");
                    }
                }
            }
            return listAllRole;
        }

        /// <summary>
        /// 角色自己启用的权限（与 FormRoleRightMgr 一样读角色的 SysRoleWithFunc 权限行），写成权限目录项的样子（app、class、domain、func）。
        /// GetRightsClassList 回答的是整个权限目录，与角色无关。
        /// </summary>
        private List<BritezaObject> _GetRoleRights(BritezaObject _role)
        {
            List<BritezaObject> list = new List<BritezaObject>();
            // Related nodes are read along SysRoleWithFunc, and rows whose enableflag does not
            // convert to true are dropped.
            foreach (BritezaGraphNode node in new WebQueryMgr().QueryRelatedGraphNode(null, _role, "SysRoleWithFunc", null, null, false))
            {
                if (CommonFunction.ConvertToBool(node.entity.GetPropVal("enableflag")))
                {
                    BritezaObject right = new BritezaObject();
                    // The row's appdomain, classname, modulename and functionname are copied to
                    // the app, class, domain and func keys that both report builders read.
                    right.SetPropVal("app", node.entity.GetPropVal("appdomain"));
                    right.SetPropVal("class", node.entity.GetPropVal("classname"));
                    right.SetPropVal("domain", node.entity.GetPropVal("modulename"));
                    right.SetPropVal("func", node.entity.GetPropVal("functionname"));
                    list.Add(right);
                }
            }
            return list;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnPersonConfirm_Click(object sender, EventArgs e)
        {
            List<BritezaObject> listAll = _GetAllPerson();
            BritezaGraph graphInfo = new BritezaGraph();
            BritezaGraphNode node = new BritezaGraphNode();
            node.entity = new BritezaObject();
            foreach (var item in listAll)
            {
                node.AddChildNode(new BritezaGraphNode() { entity = item });
            }
            graphInfo.roots.Add(node);
            string reportName = "PersonRightReport";
            ReportHandler handler = new ReportHandler();
            string filePath = handler.ReportPrint(graphInfo, null, reportName, "", "");
            if (filePath != null && filePath.Length > 0)
            {
                if (BritezaFormMessage.Show("输出报表成功，是否打开报表", emMessageType.Question) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(filePath);
                }
            }
        }

        /// <summary>
        /// 获取人员的权限列表
        /// </summary>
        private List<BritezaObject> _GetAllPerson()
        {
            List<BritezaObject> list = new List<BritezaObject>();

            WebQueryMgr qMgr = new WebQueryMgr();
            List<BritezaObject> listAllRole = qMgr.QueryObject<BritezaObject>("SysRole", null, null).ToList();

            foreach (var role in listAllRole)
            {
                // Rights are read once per role and applied to every member of that role.
                List<BritezaObject> listAllRight = _GetRoleRights(role);

                // This is the same member lookup as in _GetAllRoles, but it keeps the member
                // objects themselves as report rows.
                List<BritezaObject> listAllPerson = qMgr.QueryObjectGraph(null, role, new List<string>() { "SysRolePerson" }).roots[0].children.Select(x => x.entity).ToList();
                // The list gets one entry for each role-member link. The role name and the flag
                // marks are set on the member object returned for that role.
                foreach (var old in listAllPerson)
                {
                    old.SetPropVal("role", role.GetPropVal("name"));
                    foreach (var right in listAllRight)
                    {
                        string app = right.GetPropVal(@"app");
                        string cls = right.GetPropVal(@"class");
                        if (cls == string.Empty)
                        {
                            cls = right.GetPropVal(@"domain");
                        }
                        string func = right.GetPropVal(@"func");
                        List<string> listFlag = new List<string>();
                        if (app != string.Empty)
                        {
                            listFlag.Add(app);
                        }
                        if (cls != string.Empty)
                        {
                            listFlag.Add(cls);
                        }
                        if (func != string.Empty)
                        {
                            listFlag.Add(func);
                        }
                        // Flags are built exactly as in _GetAllRoles, so the role and person
                        // reports use the same column keys.
                        if (listFlag.Any())
                        {
                            string rightFlag = string.Join(@"_", listFlag);
                            old.SetPropVal(rightFlag, "√");
                        }
                    }

                    list.Add(old);
                }
            }

            return list;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnPersonConfirm = new System.Windows.Forms.Button();
            this.btnRoleConfirm = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPersonConfirm
            // 
            this.btnPersonConfirm.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnPersonConfirm.Font = new System.Drawing.Font("宋体", 12F);
            this.btnPersonConfirm.Location = new System.Drawing.Point(61, 67);
            this.btnPersonConfirm.Name = "btnPersonConfirm";
            this.btnPersonConfirm.Size = new System.Drawing.Size(153, 49);
            this.btnPersonConfirm.TabIndex = 1;
            this.btnPersonConfirm.Text = "按人员输出";
            this.btnPersonConfirm.UseVisualStyleBackColor = false;
            this.btnPersonConfirm.Click += new System.EventHandler(this.btnPersonConfirm_Click);
            // 
            // btnRoleConfirm
            // 
            this.btnRoleConfirm.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnRoleConfirm.Font = new System.Drawing.Font("宋体", 12F);
            this.btnRoleConfirm.Location = new System.Drawing.Point(281, 67);
            this.btnRoleConfirm.Name = "btnRoleConfirm";
            this.btnRoleConfirm.Size = new System.Drawing.Size(153, 49);
            this.btnRoleConfirm.TabIndex = 3;
            this.btnRoleConfirm.Text = "按角色输出";
            this.btnRoleConfirm.UseVisualStyleBackColor = false;
            this.btnRoleConfirm.Click += new System.EventHandler(this.btnRoleConfirm_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPersonConfirm);
            this.groupBox1.Controls.Add(this.btnRoleConfirm);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("宋体", 12F);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(506, 159);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "请选择输出方式：";
            // 
            // FormRightOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 159);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRightOutput";
            this.ShowInTaskbar = false;
            this.Text = "权限输出";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnPersonConfirm;
        private System.Windows.Forms.Button btnRoleConfirm;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
