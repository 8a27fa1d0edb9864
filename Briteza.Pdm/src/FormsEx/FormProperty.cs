/*
 * Property editor for one graph node's object. On Load the grid is built from the XML config and
 * filled from the node's entity, and Reset refills from that entity, dropping unsaved edits. Save
 * sends the edited object to the server, replaces the node's entity with the result, refills the
 * grid, then raises EventUpdateJnode.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 对象属性维护：按属性配置文件显示对象的属性，保存时写回服务器并通知宿主（EventUpdateJnode）。
    /// </summary>
    public class FormProperty : BritezaForm
    {
        public delegate void delegateUpdateJnode(BritezaGraphNode _jnode);
        /// <summary>属性已保存（节点的对象已换成保存后的值）</summary>
        public event delegateUpdateJnode EventUpdateJnode;

        private BritezaGraphNode m_jnode;
        private string m_strXmlCfg;
        private BritezaPropertyGrid m_propGrid;

        public FormProperty(BritezaGraphNode _jnode, string _strXmlCfg)
        {
            m_jnode = _jnode;
            m_strXmlCfg = _strXmlCfg;
            Text = "属性";
            m_propGrid = new BritezaPropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.NoSort };
            FlowLayoutPanel panelBtn = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            Button btnSave = new Button { Text = "保存", Width = 80 };
            Button btnReset = new Button { Text = "还原", Width = 80 };
            btnSave.Click += (s, e) => _Save();
            btnReset.Click += (s, e) => _Fill();
            panelBtn.Controls.Add(btnSave);
            panelBtn.Controls.Add(btnReset);
            Controls.Add(m_propGrid);
            Controls.Add(panelBtn);
            // Grid setup runs at Load, not in the constructor. A config or fill failure is shown
            // as a message instead of being thrown.
            Load += (s, e) =>
            {
                try
                {
                    m_propGrid.Initialize(m_strXmlCfg, null);
                    _Fill();
                }
                catch (Exception ex)
                {
                    BritezaFormMessage.Show(this, ex);
                }
            };
        }

        private void _Fill()
        {
            m_propGrid.FillData(m_jnode == null ? null : m_jnode.entity, null);
        }

        private void _Save()
        {
            try
            {
                // Returns silently when there is no node or entity, or when DetectIsPropertyEmpty
                // returns false; nothing is sent then.
                if (m_jnode == null || m_jnode.entity == null || !m_propGrid.DetectIsPropertyEmpty())
                {
                    return;
                }
                // Only the first object the grid returns is saved.
                BritezaObject obj = m_propGrid.GetListResultOfPropGrid()[0];
                WebPersistenceMgr webMgr = new WebPersistenceMgr(null);
                // An id of 0 means the object is not stored yet, so it is created with Store; any
                // other id goes through Update.
                BritezaObject objSaved = obj.id == 0 ? webMgr.Store<BritezaObject>(obj) : webMgr.Update<BritezaObject>(obj);
                // A null reply keeps the edited object. The entity is replaced before the event is
                // raised, so handlers see the saved values.
                m_jnode.entity = objSaved ?? obj;
                _Fill();
                EventUpdateJnode?.Invoke(m_jnode);
                BritezaFormMessage.Show(this, "保存成功！");
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
