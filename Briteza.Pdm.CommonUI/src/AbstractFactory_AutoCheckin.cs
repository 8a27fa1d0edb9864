using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 自动入库工厂：取当前用户出库的文档（各节点带 *AutoCheckinAction*：-1 锁定、1 取消出库、0 入库，
    /// 及 *DocStateDescription*、*AutoCheckinActionDescription*），列出请用户确认后入库。
    /// </summary>
    public abstract class AbstractFactory_AutoCheckin
    {
        protected BritezaForm m_frm;
        protected string m_strExtend;

        public AbstractFactory_AutoCheckin(BritezaForm _frm, string _strExtend)
        {
            m_frm = _frm;
            m_strExtend = _strExtend ?? "";
        }

        /// <summary>对选中的文档入库或取消出库；失败时返回 false 并给出原因</summary>
        protected abstract bool _DoCheckin(IList<BritezaGraphNode> _lstJnode, out string _strErr);

        /// <summary>当前用户出库的文档，带入库动作标记</summary>
        protected abstract IList<BritezaGraphNode> _GetCheckoutDoc();

        /// <summary>
        /// 执行自动入库：没有出库文档时什么也不做；用户取消时不入库；入库失败时抛出异常
        /// </summary>
        public void DoExecute()
        {
            IList<BritezaGraphNode> lstJnode = _GetCheckoutDoc();
            if (lstJnode == null || lstJnode.Count == 0)
            {
                return;
            }
            IList<BritezaGraphNode> lstSel;
            using (FormAutoCheckin frm = new FormAutoCheckin(lstJnode))
            {
                if (frm.ShowDialog(m_frm) != DialogResult.OK)
                {
                    return;
                }
                lstSel = frm.SelectedNodes;
            }
            if (lstSel.Count == 0)
            {
                return;
            }
            string strErr;
            if (!_DoCheckin(lstSel, out strErr))
            {
                throw new ITMException(emErrorCodeLevel.Error, "自动入库失败：" + strErr);
            }
        }
    }

    /// <summary>
    /// 按扩展名选自动入库工厂：扩展名为空时为 Factory_AutoCheckin，否则为本程序集中的 Factory_AutoCheckin_{扩展名}
    /// </summary>
    public class FactoryMgr_AutoCheckin
    {
        readonly string m_strExtend;

        public FactoryMgr_AutoCheckin(string _strExtend)
        {
            m_strExtend = _strExtend ?? "";
        }

        /// <summary>_objParam 传给扩展工厂的第三个构造参数（标准工厂不用）</summary>
        public AbstractFactory_AutoCheckin GetFactory(BritezaForm _frm, object _objParam)
        {
            if (string.IsNullOrEmpty(m_strExtend))
            {
                return new Factory_AutoCheckin(_frm, m_strExtend);
            }
            string strClass = typeof(Factory_AutoCheckin).FullName + "_" + m_strExtend;
            Type type = Assembly.GetExecutingAssembly().GetType(strClass, false, true);
            if (type == null || !typeof(AbstractFactory_AutoCheckin).IsAssignableFrom(type))
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("没有自动入库的实现[{0}]", strClass));
            }
            ConstructorInfo ctor3 = type.GetConstructor(new[] { typeof(BritezaForm), typeof(string), typeof(object) });
            return (AbstractFactory_AutoCheckin)(ctor3 != null ? ctor3.Invoke(new object[] { _frm, m_strExtend, _objParam })
                : Activator.CreateInstance(type, _frm, m_strExtend));
        }
    }

    /// <summary>自动入库确认：列出出库文档及其状态、入库动作，勾选要处理的（锁定的不能勾选）</summary>
    internal class FormAutoCheckin : BritezaForm
    {
        readonly ListView m_lv = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
        public IList<BritezaGraphNode> SelectedNodes { get; private set; }

        public FormAutoCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            Text = "自动入库";
            StartPosition = FormStartPosition.CenterParent;
            Width = 760;
            Height = 420;
            SelectedNodes = new List<BritezaGraphNode>();
            m_lv.Columns.Add("文档", 220);
            m_lv.Columns.Add("本地目录", 260);
            m_lv.Columns.Add("状态", 100);
            m_lv.Columns.Add("动作", 150);
            foreach (BritezaGraphNode jnode in _lstJnode)
            {
                int nAction = jnode.entity.GetIntPropVal("*AutoCheckinAction*");
                ListViewItem item = new ListViewItem(new[] { jnode.entity.GetPropVal("name"), jnode.entity.GetPropVal("*path"),
                    jnode.entity.GetPropVal("*DocStateDescription*"), jnode.entity.GetPropVal("*AutoCheckinActionDescription*") });
                item.Tag = jnode;
                item.Checked = nAction >= 0;
                if (nAction < 0)
                {
                    item.ForeColor = System.Drawing.Color.Gray;
                }
                m_lv.Items.Add(item);
            }
            m_lv.ItemCheck += (s, e) =>
            {
                if (((BritezaGraphNode)m_lv.Items[e.Index].Tag).entity.GetIntPropVal("*AutoCheckinAction*") < 0)
                {
                    e.NewValue = CheckState.Unchecked;
                }
            };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnSkip = new Button { Text = "跳过", DialogResult = DialogResult.Cancel, Width = 80 };
            Button btnOK = new Button { Text = "入库", Width = 80 };
            btnOK.Click += (s, e) =>
            {
                SelectedNodes = m_lv.CheckedItems.Cast<ListViewItem>().Select(o => (BritezaGraphNode)o.Tag).ToList();
                DialogResult = DialogResult.OK;
            };
            panel.Controls.Add(btnSkip);
            panel.Controls.Add(btnOK);
            Controls.Add(m_lv);
            Controls.Add(panel);
            AcceptButton = btnOK;
            CancelButton = btnSkip;
        }
    }
}
