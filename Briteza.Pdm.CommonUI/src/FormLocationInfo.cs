/*
 * Shows the locations of a folder or document revision and passes one chosen location on to a
 * listener. DoExternExe stores the object, and the first paint looks up its locations, lists each
 * one's path, or warns and closes when there are none. The locate button expands the selected
 * location's node into all its nodes and raises Briteza_EventExternExe with them, so DoExternExe
 * must run before the form first paints.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormLocationInfo : BritezaForm, IExternExe
    {
        BritezaObject m_jobj;

        public FormLocationInfo()
        {
            InitializeComponent();
        }

        public event DelegateExternExe Briteza_EventExternExe;

        public void DoExternExe(object _obj)
        {
            try
            {
                // A non-BritezaObject argument leaves m_jobj null, which the paint handler
                // reports as a data error.
                m_jobj = _obj as BritezaObject;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void FormLocationInfo_Paint(object sender, PaintEventArgs e)
        {
            // Unhooking first means the lookup runs on the first paint only, so repaints repeat
            // neither the web call nor any error message, even after a failure.
            this.Paint -= FormLocationInfo_Paint;
            try
            {
                if (m_jobj == null)
                    throw new ITMException(emErrorCodeLevel.err_Unkonwn, "数据异常，请联系开发人员！");

                this.Text = new BritezaObjectRef(m_jobj).GetLabel();

                IList<BritezaGraphNode> lan = null;
                // The type test ignores case, so "pdmfolder" also takes the folder branch; any
                // type other than these two is rejected.
                if (m_jobj.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    lan = PdmWebDRFolderMgr.FolderGetLocation(m_jobj.id);
                }
                else if (m_jobj.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    lan = PdmWebDRDocumentMgr.DocumentGetLocation(m_jobj.id, true);
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.err_Unkonwn, "不是支持定位的类型！");
                }
                
                if (lan == null || lan.Count == 0)
                {
                    BritezaFormMessage.Show(this, "无定位信息！", emMessageType.Warn);
                    // With no locations the form closes right after the warning, leaving nothing
                    // to pick.
                    Close();
                    return;
                }
                
                // The list is cleared first so it never holds the same paths twice.
                lvInfo.Items.Clear();
                // Each row shows the entity's "*path" value and keeps its graph node in Tag, where
                // the locate button reads it back.
                lvInfo.Items.AddRange(lan.Select(o => new ListViewItem(o.entity.GetPropVal("*path")) { Tag = o }).ToArray());
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnLocation_Click(object sender, EventArgs e)
        {
            try
            {
                // Exactly one row must be selected; zero or several rows raise an error that the
                // catch below shows.
                if (lvInfo.SelectedItems == null || lvInfo.SelectedItems.Count != 1)
                    throw new ITMException(emErrorCodeLevel.Bug, "必须选择一个来执行定位！");

                BritezaGraphNode graph = lvInfo.SelectedItems[0].Tag as BritezaGraphNode;
                if (graph == null)
                    throw new ITMException(emErrorCodeLevel.err_Unkonwn, "数据异常，请联系开发人员！");
                IList<BritezaGraphNode> ln = graph.GetAllNodes();

                // Without a subscriber the nodes have nowhere to go, so this is reported as an
                // error rather than silently ignored.
                if (this.Briteza_EventExternExe != null)
                {
                    Briteza_EventExternExe(ln);
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.err_Unkonwn, "未绑定定位事件！");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
