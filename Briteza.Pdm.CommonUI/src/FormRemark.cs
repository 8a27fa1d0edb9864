/*
 * Resets server-side configuration records from a small dialog of six buttons. Each click handler
 * asks for Yes/No confirmation, shows a wait cursor, runs one or more initialisers, then restores
 * the cursor and reports completion. Errors go to the form's message helper. Some initialisers
 * hand the work to web manager objects. The others in this class follow one pattern: query
 * existing records of a type, delete the matching ones, build fresh records with the small factory
 * helpers, and send them to the persistence manager. The extraction-rule step looks up file-type
 * records and attaches each new rule to a found record's id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Base.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Base.Configuration;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 初始化配置窗口
    /// </summary>
    public partial class FormRemark : BritezaForm
    {
        #region 全体配置
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormRemark()
        {
            // Creates the six buttons from the designer part and wires each Click to its handler
            // below; the constructor does nothing else, so all configuration work happens only
            // when a button is clicked.
            InitializeComponent();
        }
        #region 公共部分
        /// <summary>
        /// 批量创建文件类型
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_type"></param>
        /// <param name="_fileext"></param>
        /// <param name="_issign"></param>
        /// <param name="_iswrite"></param>
        /// <returns></returns>
        private BritezaObject _CreateFileType(string _name, string _type,
            string _fileext, string _issign,
            string _iswrite, string _isextract)
        {
            // Fills an in-memory record of type SysFileTypeCfg and returns it without storing it;
            // persisting it is left to the caller. The three capability flags are passed as
            // strings, the same way the other builders in this class pass "1"/"0" flags.
            BritezaObject o = new BritezaObject { type = "SysFileTypeCfg" };
            o.SetPropVal("Name", _name);
            o.SetPropVal("Type", _type);
            o.SetPropVal("FileExt", _fileext);
            o.SetPropVal("IsSupportSignature", _issign);
            o.SetPropVal("IsSupportWrite", _iswrite);
            o.SetPropVal("IsSupportExtract", _isextract);
            return o;
        }
        #endregion

        #region 文件类型配置

        /// <summary>
        /// 初始化文件类型
        /// </summary>
        public void _InitFileType()
        {
            // Hands file-type initialisation entirely to the web module manager; this form builds
            // no file-type records itself. _InitialExtractCfg later reads the records this call
            // leaves behind.
            PdmWebCommonModuleMgr.FileTypeSoftInit();
        }
        #endregion

        #region 对象属性配置
        /// <summary>
        /// 创建对象属性配置
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_descript"></param>
        /// <param name="_innername"></param>
        /// <param name="_isenable"></param>
        /// <param name="_isreadonly"></param>
        /// <param name="_isempty"></param>
        /// <param name="_assemblyname"></param>
        /// <param name="_assemblyclass"></param>
        /// <param name="_assemblyMethod"></param>
        /// <param name="_assemblyParam"></param>
        /// <param name="_assemblyDisName"></param>
        /// <param name="_classname"></param>
        /// <param name="_propname"></param>
        /// <param name="_wndtype"></param>
        /// <param name="_wnddata"></param>
        /// <param name="_groupname"></param>
        /// <returns></returns>
        private BritezaObject _CreateProp(string _name, string _descript,
            string _innername, string _isenable,
            string _isreadonly, string _isempty,
            string _assemblyname, string _assemblyclass,
            string _assemblyMethod, string _assemblyParam,
            string _assemblyDisName, string _classname,
            string _propname, string _wndtype,
            string _wnddata, string _groupname)
        {
            // Builds one unsaved SysObjectPropCfg record that places property PropName of class
            // ClassName on a property panel under GroupName, with the panel identified by
            // InnerName. Keys mix case ("name", "assemblyname" against "Description",
            // "ClassName"); keep them exactly as written. WndMapData takes "code:label;" pairs,
            // for example "0:设计;1:出库;" in _InitProp.
            BritezaObject o = new BritezaObject { type = "SysObjectPropCfg" };
            o.SetPropVal("name", _name);
            o.SetPropVal("Description", _descript);
            o.SetPropVal("InnerName", _innername);
            o.SetPropVal("IsEnable", _isenable);
            o.SetPropVal("IsReadOnly", _isreadonly);
            o.SetPropVal("IsAllowEmpty", _isempty);
            o.SetPropVal("assemblyname", _assemblyname);
            o.SetPropVal("assemblyclass", _assemblyclass);
            o.SetPropVal("AssemblyMethod", _assemblyMethod);
            o.SetPropVal("AssemblyParam", _assemblyParam);
            o.SetPropVal("AssemblyDisName", _assemblyDisName);
            o.SetPropVal("ClassName", _classname);
            o.SetPropVal("PropName", _propname);
            o.SetPropVal("WndType", _wndtype);
            o.SetPropVal("WndMapData", _wnddata);
            o.SetPropVal("GroupName", _groupname);
            return o;
        }
        /// <summary>
        /// 对象属性配置初始化
        /// </summary>

        public void _InitProp()
        {
            // Null filter and null sort, so every SysObjectPropCfg record is loaded, whoever
            // created it.
            WebQueryMgr query = new WebQueryMgr(null);
            IList<BritezaObject> olist = query.QueryObject<BritezaObject>("SysObjectPropCfg", null, null);
            WebPersistenceMgr pers = new WebPersistenceMgr(null);
            foreach (BritezaObject o in olist)
            {
                // Removal is a case-insensitive substring test: "Pdm_doc_default" becomes
                // "pdm_doc_default" and matches. Records whose InnerName lacks "pdm_" anywhere
                // survive the reset.
                if (o.GetPropVal("InnerName").ToLower().Contains("pdm_"))
                {
                    // Each match is removed with its own call inside the loop, so a failure
                    // partway leaves the earlier removals done and the later ones not.
                    pers.Remove<BritezaObject>(o);
                }
            }
            // The same list is reused for the new records. It is cleared first so the store loop
            // below sees only the freshly built entries and not the records just removed.
            olist.Clear();
            // Arguments after InnerName are IsEnable, IsReadOnly, IsAllowEmpty; the assembly
            // fields are left empty. InnerName groups rows per class: Pdm_doc_default for
            // PdmDocumentRev, Pdm_folder_default for PdmFolder, Pdm_part_default for PlmPart,
            // Pdm_snapshot_default for SysSnapshot.
            olist.Add(_CreateProp("名称", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "name", "0", "", "基本信息"));
            olist.Add(_CreateProp("文件代号", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "drawno", "0", "", "基本信息"));
            // Only LifeState, among the document rows, is read-only without allowing empty
            // ("1","1","0"). Its map data lists four codes, 0 to 3, each with a label.
            olist.Add(_CreateProp("生命周期状态", "", "Pdm_doc_default", "1", "1", "0", "", "", "", "", "", "PdmDocumentRev", "LifeState", "0", "0:设计;1:出库;2:发布;3:作废;", "基本信息"));
            olist.Add(_CreateProp("图纸编号", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "identityno", "0", "", "基本信息"));
            olist.Add(_CreateProp("零件图号", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "itemno", "0", "", "基本信息"));
            olist.Add(_CreateProp("零件名称", "", "Pdm_doc_default", "1", "0", "0", "", "", "", "", "", "PdmDocumentRev", "itemname", "0", "", "基本信息"));
            // Creator and creation date use "1","1","1": enabled, read-only and allowed to be
            // empty.
            olist.Add(_CreateProp("创建人", "", "Pdm_doc_default", "1", "1", "1", "", "", "", "", "", "PdmDocumentRev", "creator", "0", "", "基本信息"));
            olist.Add(_CreateProp("创建时间", "", "Pdm_doc_default", "1", "1", "1", "", "", "", "", "", "PdmDocumentRev", "creationdate", "0", "", "基本信息"));
            // Every description row uses WndType "9", and the part type row uses "1"; all other
            // rows use "0".
            olist.Add(_CreateProp("描述", "", "Pdm_doc_default", "1", "0", "1", "", "", "", "", "", "PdmDocumentRev", "description", "9", "", "基本信息"));
            olist.Add(_CreateProp("名称", "", "Pdm_folder_default", "1", "0", "0", "", "", "", "", "", "PdmFolder", "name", "0", "", "基本信息"));
            olist.Add(_CreateProp("创建人", "", "Pdm_folder_default", "1", "1", "1", "", "", "", "", "", "PdmFolder", "creator", "0", "", "基本信息"));
            olist.Add(_CreateProp("创建时间", "", "Pdm_folder_default", "1", "1", "1", "", "", "", "", "", "PdmFolder", "creationdate", "0", "", "基本信息"));
            olist.Add(_CreateProp("描述", "", "Pdm_folder_default", "1", "0", "1", "", "", "", "", "", "PdmFolder", "description", "9", "", "基本信息"));
            olist.Add(_CreateProp("名称", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "PlmPart", "name", "0", "", "基本信息"));
            olist.Add(_CreateProp("图号", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "PlmPart", "IdentityNo", "0", "", "基本信息"));
            olist.Add(_CreateProp("规格", "", "Pdm_part_default", "1", "0", "1", "", "", "", "", "", "PlmPart", "Specification", "0", "", "基本信息"));
            olist.Add(_CreateProp("描述", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "PlmPart", "Description", "9", "", "基本信息"));
            // The map codes here are letters, A to D, rather than the digits used for LifeState,
            // so WndMapData keys are not limited to numbers.
            olist.Add(_CreateProp("零件类型", "", "Pdm_part_default", "1", "0", "0", "", "", "", "", "", "PlmPart", "SourceType", "1", "A:外购件;B:自制件;C:标准件;D:外协件;", "基本信息"));
            olist.Add(_CreateProp("创建人", "", "Pdm_part_default", "1", "1", "1", "", "", "", "", "", "PlmPart", "creator", "0", "", "基本信息"));
            olist.Add(_CreateProp("创建时间", "", "Pdm_part_default", "1", "1", "1", "", "", "", "", "", "PlmPart", "creationdate", "0", "", "基本信息"));
            olist.Add(_CreateProp("名称", "", "Pdm_snapshot_default", "1", "0", "0", "", "", "", "", "", "SysSnapshot", "name", "0", "", "基本信息"));
            olist.Add(_CreateProp("描述", "", "Pdm_snapshot_default", "1", "0", "1", "", "", "", "", "", "SysSnapshot", "description", "9", "", "基本信息"));
            foreach (BritezaObject o in olist)
            {
                // Store returns the saved record. Its id and properties are copied back onto the
                // local object, so after the loop each list entry reflects what the server holds.
                BritezaObject m = pers.Store<BritezaObject>(o);
                o.id = m.id;
                o.AppendProp(m.properties, true);
            }
        }
        #endregion

        #region UI配置

        /// <summary>
        /// 获取界面配置
        /// </summary>
        /// <param name="_name">名称</param>
        /// <param name="_descript"></param>
        /// <param name="_innername">内部名称</param>
        /// <param name="_isenable"></param>
        /// <param name="_assemblyname">程序集名称</param>
        /// <param name="_assemblyclass">程序集类名</param>
        /// <returns></returns>
        private BritezaObject _CreateUI(string _name, string _descript,
           string _innername, string _isenable,
           string _assemblyname, string _assemblyclass)
        {
            // Builds one unsaved SysObjectUICfg record that points a panel name at class
            // assemblyclass inside file assemblyname. Rows that share an InnerName form the set of
            // panels for one object kind.
            BritezaObject o = new BritezaObject { type = "SysObjectUICfg" };
            o.SetPropVal("name", _name);
            o.SetPropVal("Description", _descript);
            o.SetPropVal("InnerName", _innername);
            o.SetPropVal("IsEnable", _isenable);
            o.SetPropVal("assemblyname", _assemblyname);
            o.SetPropVal("assemblyclass", _assemblyclass);
            return o;
        }

        /// <summary>
        /// 界面初始化
        /// </summary>

        public void _InitUI()
        {
            // Same reset pattern as _InitProp, this time over every SysObjectUICfg record.
            WebQueryMgr query = new WebQueryMgr(null);
            IList<BritezaObject> olist = query.QueryObject<BritezaObject>("SysObjectUICfg", null, null);
            WebPersistenceMgr pers = new WebPersistenceMgr(null);

            foreach (BritezaObject o in olist)
            {
                // All InnerNames created below start with "PDM_", which lower-cases to "pdm_".
                // Each run therefore removes the rows it created on the previous run before adding
                // them again.
                if (o.GetPropVal("innername").ToLower().Contains("pdm_"))
                {
                    pers.Remove<BritezaObject>(o);
                }
            }

            // Cleared before reuse so the store loop only persists the records added below.
            olist.Clear();
            // "PDM_ObjProp_文档" collects seven rows, "PDM_ObjProp_零件" three and "PDM_ObjProp_文件夹"
            // two. FormObjectFlow and FormObjectReference are each registered under more than one
            // InnerName.
            olist.Add(_CreateUI("属性", "默认的", "PDM_ObjProp_Default", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectProp"));
            olist.Add(_CreateUI("视图管理", "BOM视图管理", "PDM_ObjProp_文件夹", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectBomSnapshot"));
            olist.Add(_CreateUI("关联流程", "文件夹所在流程", "PDM_ObjProp_文件夹", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectFlow"));
            olist.Add(_CreateUI("历史版本", "历史版本", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocHistory"));
            olist.Add(_CreateUI("预览", "预览", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocView"));
            olist.Add(_CreateUI("参考文档", "参考文档", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocAssociation"));
            olist.Add(_CreateUI("2D/3D关联", "双向引用关系", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectDocDrawingModel"));
            olist.Add(_CreateUI("关联流程", "文件所在流程", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectFlow"));
            olist.Add(_CreateUI("借用件查看", "查看文件或零件被借用的位置", "PDM_ObjProp_文档", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectReference"));
            olist.Add(_CreateUI("借用件查看", "查看文件或零件被借用的位置", "PDM_ObjProp_零件", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectReference"));
            olist.Add(_CreateUI("关联图纸", "查看零件对应的模型和图纸文件", "PDM_ObjProp_零件", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectPartDrawing"));
            olist.Add(_CreateUI("关联文档", "查看零件关联的文档", "PDM_ObjProp_零件", "1", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormObjectPartDocument"));
            // The three area entries load their classes from the business-module library rather
            // than from this CommonUI library.
            olist.Add(_CreateUI("文档树", "文档树状显示窗口", "PDM_Area_DocTree", "1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormDocAreaTree"));
            olist.Add(_CreateUI("BOM", "BOM的树状结构", "PDM_Area_BOM", "1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormBomTree"));
            olist.Add(_CreateUI("文档列表", "文档平铺显示窗口", "PDM_Area_DocList", "1", "Briteza.Pdm.BusinessModule.dll", "Briteza.Pdm.BusinessModule.FormDocAreaGrid"));
            foreach (BritezaObject o in olist)
            {
                // Copies the server id and properties back, as in _InitProp. The UI config
                // singleton is then reloaded so open screens pick up the new rows.
                BritezaObject m = pers.Store<BritezaObject>(o);
                o.id = m.id;
                o.AppendProp(m.properties, true);
            }
            //刷新配置
            SingleFormUICfg.GetInstance().ReloadCfg();
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// 全部初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllRemark_Click(object sender, EventArgs e)
        {
            // One try covers the confirmation and all five steps. The first step that throws stops
            // the rest, and the steps already completed stay applied.
            try
            {
                // Only a Yes answer runs the steps; No, or closing the dialog, leaves all data
                // untouched. The warning text says customised data will be deleted.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // File types are reset before the extraction rules. _InitialExtractCfg finds
                    // file-type records by extension and stores each rule with that record's id.
                    this.Cursor = Cursors.WaitCursor;
                    //文件类型
                    _InitFileType();
                    //界面配置          
                    new WebObjectUICfgMgr().ObjectUICfgInit();
                    //属性配置
                    new WebObjectPropCfgMgr().ObjectPropCfgInit();
                    //程序集
                    new WebAssemblyConfigMgr().AssemblyConfigInit();
                    //提取配置
                    _InitialExtractCfg();
                    // Reached only if every step returns normally.
                    this.Cursor = Cursors.Default;
                    // Shown once, after all five steps.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Shows only the exception message text. The assembly and extraction handlers pass
                // the whole exception object to the same helper.
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUIRemark_Click(object sender, EventArgs e)
        {
            // Same confirm, wait-cursor, report flow as the other handlers, limited to one step.
            try
            {
                // Same warning as the other handlers. Only Yes proceeds.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // Runs the web UI config manager's initialiser, not this form's _InitUI.
                    this.Cursor = Cursors.WaitCursor;
                    //界面配置
                    new WebObjectUICfgMgr().ObjectUICfgInit();
                    // Skipped when the initialiser throws; control then goes to the catch.
                    this.Cursor = Cursors.Default;
                    // Shown only after the UI step returns.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Shows the message text only.
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// 属性初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPropRemark_Click(object sender, EventArgs e)
        {
            // Same flow as the UI handler, for property configuration.
            try
            {
                // Only Yes proceeds.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // Runs the web property config manager's initialiser, not this form's
                    // _InitProp.
                    this.Cursor = Cursors.WaitCursor;
                    //属性配置
                    new WebObjectPropCfgMgr().ObjectPropCfgInit();
                    // Not reached if the initialiser throws.
                    this.Cursor = Cursors.Default;
                    // Shown only after the property step returns.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Shows the message text only.
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// 文档类型初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDocTypeRemark_Click(object sender, EventArgs e)
        {
            // Despite its button text, this handler resets file types through _InitFileType.
            try
            {
                // Only Yes proceeds.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // Runs only the file-type step. Existing extraction rules are left as they
                    // are, even though they refer to file-type records by id.
                    this.Cursor = Cursors.WaitCursor;
                    //文件类型
                    _InitFileType();
                    // Not reached if the file-type step throws.
                    this.Cursor = Cursors.Default;
                    // Shown only after the file-type step returns.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Shows the message text only.
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// 程序集初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAssembly_Click(object sender, EventArgs e)
        {
            // Resets assembly configuration through the web manager.
            try
            {
                // Only Yes proceeds.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // Runs WebAssemblyConfigMgr.AssemblyConfigInit rather than this form's
                    // _InitialAssembly.
                    this.Cursor = Cursors.WaitCursor;
                    //程序集
                    new WebAssemblyConfigMgr().AssemblyConfigInit();
                    // Not reached if the initialiser throws.
                    this.Cursor = Cursors.Default;
                    // Shown only after the assembly step returns.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Passes the exception object itself, unlike the message-only handlers above.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 程序集部分
        /// </summary>
        private void _InitialAssembly()
        {
            #region 删除已有配置

            // Both managers are built with a null argument, as elsewhere in this form, and reused
            // for the delete and create batches below.
            WebQueryMgr query = new WebQueryMgr(null);
            WebPersistenceMgr pre = new WebPersistenceMgr(null);
            // Selects relation-config records whose b_type is anything other than
            // SysAssemblyConfig, joined with the "与" (and) logic.
            BritezaFilterItem ji = new BritezaFilterItem { logic = emCONDITIONLOGIC.与, op = emCONDITIONOP.不等于, propName = "b_type", propValue = "SysAssemblyConfig" };
            //事件关系
            IList<BritezaObject> olist = query.QueryObject<BritezaObject>("SysMultiRelationConfig", new List<BritezaFilterItem> { ji }, null);
            // One graph gathers both sets of deletions so they go to the server in a single
            // BatchDo call.
            BritezaGraph graph = new BritezaGraph();
            if (olist.Count > 0)
            {
                // Relation records are tagged with the PS_CLEAR strategy, while the assembly
                // records below use DeleteCascade.
                List<BritezaGraphNode> children = olist.Select(o => new BritezaGraphNode { entity = o, strategy = emSTRATEGY.PS_CLEAR }).ToList();
                graph.roots.AddRange(children);
            }
            //程序集
            olist = query.QueryObject<BritezaObject>("SysAssemblyConfig", null, null);
            // The second query reuses olist. The relation nodes already copied into the graph are
            // unaffected.
            if (olist.Count > 0)
            {
                // Every SysAssemblyConfig record is tagged DeleteCascade, with no filter, so all
                // existing assembly entries are targeted.
                List<BritezaGraphNode> children = olist.Select(o => new BritezaGraphNode { entity = o, strategy = BritezaStrategyCodes.DeleteCascade }).ToList();
                graph.roots.AddRange(children);
            }
            //执行操作
            if (graph.roots.Count > 0)
            {
                // Skipped when both queries came back empty, so no empty graph is sent.
                pre.BatchDo(null, graph, true);
            }
            #endregion

            #region 创建
            // Creation runs as a second batch, sent only after the delete batch has returned.
            BritezaGraph newGraph=new BritezaGraph ();
            newGraph.roots.AddRange(_CreateAssembly());
            // No count check is needed here: _CreateAssembly always returns eight nodes.
            pre.BatchDo(null, newGraph, true);
            #endregion
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        private List<BritezaGraphNode> _CreateAssembly()
        {
            //启动流程窗口
            BritezaGraphNode node1 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            // Each node wraps a new SysAssemblyConfig record. Keys here are "AssemblyName" and
            // "AssemblyClass", capitalised, unlike the lower-case keys in _CreateUI.
            node1.entity.SetPropVal("name", "启动流程窗口");
            node1.entity.SetPropVal("AssemblyName", "Briteza.Pdm.CommonUI.dll");
            node1.entity.SetPropVal("AssemblyClass", "Briteza.Pdm.CommonUI.FormStartTaskWithObject");
            node1.entity.SetPropVal("AssemblyMethod", "FormStartTaskWithObject_Load");
            // AssemblyType "窗口" (window) is used by the first two nodes only. The other six are
            // "脚本" (script).
            node1.entity.SetPropVal("AssemblyType", "窗口");
            // Tagged PS_INSERT_IF_NOT_EXISTENT, a different strategy from the delete nodes in
            // _InitialAssembly.
            node1.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //流程关联文档
            BritezaGraphNode node2 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node2.entity.SetPropVal("name", "流程关联文档");
            node2.entity.SetPropVal("AssemblyName", "Briteza.Pdm.CommonUI.dll");
            node2.entity.SetPropVal("AssemblyClass", "Briteza.Pdm.CommonUI.FormRelatedDocs");
            node2.entity.SetPropVal("AssemblyMethod", "FormRelatedDocs_Load");
            node2.entity.SetPropVal("AssemblyType", "窗口");
            node2.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //文档签名
            BritezaGraphNode node3 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            // All six script nodes share the same library and class and differ only in name and
            // AssemblyMethod.
            node3.entity.SetPropVal("name", "文档签名");
            node3.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node3.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node3.entity.SetPropVal("AssemblyMethod", "SignatureDocument");
            node3.entity.SetPropVal("AssemblyType", "脚本");
            node3.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //发布文档
            BritezaGraphNode node4 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node4.entity.SetPropVal("name", "发布文档");
            node4.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node4.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node4.entity.SetPropVal("AssemblyMethod", "ReleaseDocument");
            node4.entity.SetPropVal("AssemblyType", "脚本");
            node4.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //撤销发布
            BritezaGraphNode node5 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node5.entity.SetPropVal("name", "取消发布文档");
            node5.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node5.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node5.entity.SetPropVal("AssemblyMethod", "UnReleaseDocument");
            node5.entity.SetPropVal("AssemblyType", "脚本");
            node5.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //锁定文档
            BritezaGraphNode node6 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node6.entity.SetPropVal("name", "锁定文档");
            node6.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node6.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node6.entity.SetPropVal("AssemblyMethod", "LockDocument");
            node6.entity.SetPropVal("AssemblyType", "脚本");
            node6.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //解锁文档
            BritezaGraphNode node7 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node7.entity.SetPropVal("name", "取消锁定文档");
            node7.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node7.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node7.entity.SetPropVal("AssemblyMethod", "UnLockDocument");
            node7.entity.SetPropVal("AssemblyType", "脚本");
            node7.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            //取消签名
            BritezaGraphNode node8 = new BritezaGraphNode { entity = new BritezaObject { type = "SysAssemblyConfig" } };
            node8.entity.SetPropVal("name", "取消签名");
            node8.entity.SetPropVal("AssemblyName", "itmWorkFlow.dll");
            node8.entity.SetPropVal("AssemblyClass", "itmWorkFlow.ScriptHelper");
            node8.entity.SetPropVal("AssemblyMethod", "CancelSignature");
            node8.entity.SetPropVal("AssemblyType", "脚本");
            node8.strategy = emSTRATEGY.PS_INSERT_IF_NOT_EXISTENT;
            // Returned in declaration order: the two window entries first, then the six script
            // entries.
            return new List<BritezaGraphNode> { node1, node2, node3, node4, node5, node6, node7, node8 };
        }

        /// <summary>
        /// 初始化提取配置
        /// </summary>
        private void _InitialExtractCfg()
        {
            // One query manager serves both the delete lookup and the file-type lookup.
            WebQueryMgr query = new WebQueryMgr(null);
            #region 清除全部配置
            // No filter, so every extraction rule is loaded, including rules attached to file
            // types other than the ones recreated below.
            IList<BritezaObject> allList = query.QueryObject<BritezaObject>("SysFileExtractCfg", null, null);
            // An empty result skips the delete batch entirely.
            if (allList.Count != 0)
            {
                BritezaGraph delGraph = new BritezaGraph();
                // Each existing rule is wrapped in a DeleteCascade node, all in one graph.
                delGraph.roots.AddRange(allList.Select(o => new BritezaGraphNode { entity = o, strategy = BritezaStrategyCodes.DeleteCascade }).ToList());
                WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                // The delete batch finishes before any file type is looked up. If no matching file
                // type is found later, the method ends with zero extraction rules.
                mgr.BatchDo(null, delGraph, true);
            }
            #endregion
            #region
            //查询exb、dwg、sldprt文件类型
            BritezaFilterItem ji = new BritezaFilterItem { logic = emCONDITIONLOGIC.或, op = emCONDITIONOP.包含, propName = "FileExt", propValue = "exb" };
            BritezaFilterItem ju = new BritezaFilterItem { logic = emCONDITIONLOGIC.或, op = emCONDITIONOP.包含, propName = "FileExt", propValue = "dwg" };
            BritezaFilterItem jp = new BritezaFilterItem { logic = emCONDITIONLOGIC.或, op = emCONDITIONOP.包含, propName = "FileExt", propValue = "sldprt" };
            // The three filter items are joined with "或" (or), so the query returns file types
            // whose FileExt contains exb, dwg or sldprt (stored as ".exb;"). If none of these file types exist yet, no
            // rules are created, so file types must be initialised first.
            IList<BritezaObject> typelist = query.QueryObject<BritezaObject>("SysFileTypeCfg", new List<BritezaFilterItem> { ji, ju, jp }, null);

            //exb
            BritezaObject exbType = typelist.FirstOrDefault(o => o.GetPropVal("FileExt").Contains("exb"));
            // FirstOrDefault takes only the first record whose FileExt contains "exb". A second
            // match gets no rules, and no match skips this block.
            if (exbType != null)
            {
                // The file type's id, as a string, becomes FileTypeCfg_OBJID on every rule in this
                // block.
                string type = exbType.id.ToString();
                // Argument order is location, target property, default, IsLinkProp, LocationType,
                // MatchClass, BlankStrategy, ReplaceRule. For example, cfg11 maps field "图纸名称" to
                // document property itemname with LocationType "0".
                BritezaObject cfg11 = CreateExtractCfg(type, "图纸名称", "itemname", "", "0", "0", "文档", "0", "");
                BritezaObject cfg12 = CreateExtractCfg(type, "图纸编号", "itemno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg13 = CreateExtractCfg(type, "图纸编号", "drawno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg21 = CreateExtractCfg(type, "图纸名称", "Name", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg22 = CreateExtractCfg(type, "图纸编号", "IdentityNo", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg23 = CreateExtractCfg(type, "图纸编号", "MaterialNo", "", "0", "0", "零部件", "0", "");
                // Rows cfg31 to cfg51 use LocationType "1". One source field can feed several
                // targets: "代号" fills both IdentityNo and MaterialNo on the part.
                BritezaObject cfg31 = CreateExtractCfg(type, "代号", "IdentityNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg32 = CreateExtractCfg(type, "代号", "MaterialNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg33 = CreateExtractCfg(type, "名称", "Name", "", "0", "1", "零部件", "0", "");
                // The quantity rows are the only rules with IsLinkProp "1", and the only ones
                // whose MatchClass is the part-hierarchy relation rather than document or part.
                BritezaObject cfg34 = CreateExtractCfg(type, "数量", "assemblyquantity", "", "1", "1", "PDM零件层次关系", "0", "");
                BritezaObject cfg35 = CreateExtractCfg(type, "材料", "Material", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg36 = CreateExtractCfg(type, "单件", "Weight", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg37 = CreateExtractCfg(type, "材料名称", "Material", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg41 = CreateExtractCfg(type, "代号", "itemno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg42 = CreateExtractCfg(type, "代号", "drawno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg43 = CreateExtractCfg(type, "名称", "itemname", "", "0", "1", "文档", "0", "");
                BritezaObject cfg51 = CreateExtractCfg(type, "备注", "Description", "", "0", "1", "零部件", "0", "");
                // Seventeen rules are wrapped with the EntityStore strategy and stored in one
                // batch.
                IList<BritezaGraphNode> child = new List<BritezaObject> { cfg11, cfg12, cfg13, cfg21, cfg22, cfg23, cfg31, cfg32, cfg33, cfg34, cfg35, cfg36, cfg37, cfg41, cfg42, cfg43, cfg51 }.Select(o => new BritezaGraphNode { entity = o, strategy = BritezaStrategyCodes.EntityStore }).ToList();
                BritezaGraph graph = new BritezaGraph();
                graph.roots.AddRange(child);
                WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                mgr.BatchDo(null, graph, true);
            }
            //dwg
            BritezaObject dwgType = typelist.FirstOrDefault(o => o.GetPropVal("FileExt").Contains("dwg"));
            // Selected the same way as exbType: first match on "dwg" only, and the block is
            // skipped when there is none.
            if (dwgType != null)
            {
                // Rules in this block hang off the dwg file type's id.
                string type = dwgType.id.ToString();
                // Locations take the form "group;field". Four groups appear: HC_BTL_BLK, mx,
                // PC_TITLE_BLOCK and PC_MXB_BLOCK. The exb rules use bare field names.
                BritezaObject cfg11 = CreateExtractCfg(type, "HC_BTL_BLK;图样名称", "itemname", "", "0", "0", "文档", "0", "");
                BritezaObject cfg12 = CreateExtractCfg(type, "HC_BTL_BLK;图样代号", "itemno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg13 = CreateExtractCfg(type, "HC_BTL_BLK;图样代号", "identityno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg14 = CreateExtractCfg(type, "HC_BTL_BLK;图样代号", "drawno", "", "0", "0", "文档", "0", "");
                // The mx and PC_MXB_BLOCK rows use LocationType "1", while the HC_BTL_BLK and
                // PC_TITLE_BLOCK rows use "0".
                BritezaObject cfg21 = CreateExtractCfg(type, "mx;名称", "itemname", "", "0", "1", "文档", "0", "");
                BritezaObject cfg22 = CreateExtractCfg(type, "mx;图号", "itemno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg23 = CreateExtractCfg(type, "mx;图号", "identityno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg24 = CreateExtractCfg(type, "mx;图号", "drawno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg31 = CreateExtractCfg(type, "PC_TITLE_BLOCK;图样代号", "itemno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg32 = CreateExtractCfg(type, "PC_TITLE_BLOCK;图样代号", "identityno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg33 = CreateExtractCfg(type, "PC_TITLE_BLOCK;图样代号", "drawno", "", "0", "0", "文档", "0", "");
                BritezaObject cfg34 = CreateExtractCfg(type, "PC_TITLE_BLOCK;零件名称", "itemname", "", "0", "0", "文档", "0", "");
                BritezaObject cfg41 = CreateExtractCfg(type, "HC_BTL_BLK;图样名称", "Name", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg42 = CreateExtractCfg(type, "HC_BTL_BLK;图样代号", "IdentityNo", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg43 = CreateExtractCfg(type, "HC_BTL_BLK;图样代号", "MaterialNo", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg44 = CreateExtractCfg(type, "HC_BTL_BLK;重量", "Weight", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg51 = CreateExtractCfg(type, "PC_TITLE_BLOCK;零件名称", "Name", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg52 = CreateExtractCfg(type, "PC_TITLE_BLOCK;图样代号", "MaterialNo", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg53 = CreateExtractCfg(type, "PC_TITLE_BLOCK;图样代号", "IdentityNo", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg54 = CreateExtractCfg(type, "PC_TITLE_BLOCK;重量\t", "Weight", "", "0", "0", "零部件", "0", "");
                BritezaObject cfg61 = CreateExtractCfg(type, "mx;图号", "MaterialNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg62 = CreateExtractCfg(type, "mx;图号", "IdentityNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg63 = CreateExtractCfg(type, "mx;名称", "Name", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg64 = CreateExtractCfg(type, "mx;数量", "assemblyquantity", "", "1", "1", "PDM零件层次关系", "0", "");
                BritezaObject cfg65 = CreateExtractCfg(type, "mx;材料", "Material", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg66 = CreateExtractCfg(type, "mx;单重", "Weight", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg71 = CreateExtractCfg(type, "PC_MXB_BLOCK;代号", "MaterialNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg72 = CreateExtractCfg(type, "PC_MXB_BLOCK;代号", "IdentityNo", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg73 = CreateExtractCfg(type, "PC_MXB_BLOCK;名称", "Name", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg74 = CreateExtractCfg(type, "PC_MXB_BLOCK;数量", "assemblyquantity", "", "1", "1", "PDM零件层次关系", "0", "");
                BritezaObject cfg75 = CreateExtractCfg(type, "PC_MXB_BLOCK;单重", "Weight", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg76 = CreateExtractCfg(type, "PC_MXB_BLOCK;材料", "Material", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg77 = CreateExtractCfg(type, "PC_MXB_BLOCK;规格", "Specification", "", "0", "1", "零部件", "0", "");
                BritezaObject cfg81 = CreateExtractCfg(type, "PC_MXB_BLOCK;名称", "itemname", "", "0", "1", "文档", "0", "");
                BritezaObject cfg82 = CreateExtractCfg(type, "PC_MXB_BLOCK;代号", "itemno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg83 = CreateExtractCfg(type, "PC_MXB_BLOCK;代号", "identityno", "", "0", "1", "文档", "0", "");
                BritezaObject cfg84 = CreateExtractCfg(type, "PC_MXB_BLOCK;代号", "drawno", "", "0", "1", "文档", "0", "");
   
                // Thirty-seven rules are stored with EntityStore in one batch.
                IList<BritezaGraphNode> child = new List<BritezaObject> { cfg11, cfg12, cfg13, cfg14, cfg21, cfg22, cfg23, cfg24, cfg31, cfg32, cfg33, cfg34, cfg41, cfg42, cfg43, cfg44, cfg51, cfg52, cfg53, cfg54, cfg61, cfg62, cfg63, cfg64, cfg65, cfg66, cfg71, cfg72, cfg73, cfg74, cfg75, cfg76, cfg77, cfg81, cfg82, cfg83, cfg84 }.Select(o => new BritezaGraphNode { entity = o, strategy = BritezaStrategyCodes.EntityStore }).ToList();
                BritezaGraph graph = new BritezaGraph();
                graph.roots.AddRange(child);
                WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                // This batch is separate from the exb batch, so the exb rules are already stored
                // if this one fails.
                mgr.BatchDo(null, graph, true);
            }
            #endregion
        }

        /// <summary>
        /// 创建文件提取规则
        /// </summary>
        /// <param name="_strid"></param>
        /// <param name="_strloc"></param>
        /// <param name="_strmatchprop"></param>
        /// <param name="_strdefault"></param>
        /// <param name="_strlink"></param>
        /// <param name="_strloctype"></param>
        /// <param name="_strmatchclass"></param>
        /// <param name="_strblank"></param>
        /// <param name="_strreprule"></param>
        /// <returns></returns>
        private BritezaObject CreateExtractCfg(string _strid,string _strloc, string _strmatchprop, string _strdefault, string _strlink, string _strloctype
            , string _strmatchclass, string _strblank, string _strreprule)
        {
            // Builds one unsaved SysFileExtractCfg record. FileTypeCfg_OBJID ties it to a
            // file-type record by id. Keep the key names exactly as written, because other code
            // reads the stored records by these keys.
            BritezaObject o = new BritezaObject { type = "SysFileExtractCfg" };
            o.SetPropVal("FileTypeCfg_OBJID", _strid);
            o.SetPropVal("ExtractLocation", _strloc);
            o.SetPropVal("MatchProp", _strmatchprop);
            o.SetPropVal("DefaultVaule", _strdefault);
            o.SetPropVal("IsLinkProp", _strlink);
            o.SetPropVal("LocationType", _strloctype);
            o.SetPropVal("MatchClass", _strmatchclass);
            o.SetPropVal("BlankStrategy", _strblank);
            o.SetPropVal("ReplaceRule", _strreprule);
            return o;
        }

        /// <summary>
        /// 提取配置初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExtract_Click(object sender, EventArgs e)
        {
            // Runs only the extraction-rule reset. It relies on the file-type records already
            // existing.
            try
            {
                // Only Yes proceeds.
                if (MessageBox.Show("初始化配置将会删除自定义数据，请谨慎操作！\n                     您确定要初始化吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // All existing rules are deleted first. If no exb or dwg file type is found,
                    // none are recreated.
                    this.Cursor = Cursors.WaitCursor;
                    //提取配置         
                    _InitialExtractCfg();
                    // Not reached if a batch throws.
                    this.Cursor = Cursors.Default;
                    // Shown only after both batches are done, or after the batches are skipped.
                    MessageBox.Show("初始化完成！");
                }
            }
            catch (Exception ex)
            {
                // Passes the exception object, as in the assembly handler.
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
        #endregion
    }
}
