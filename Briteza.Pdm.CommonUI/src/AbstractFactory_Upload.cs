using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传工厂：为一个上传目标（文件夹或零件）和一种文档类型组装上传流水线并执行。
    /// 流水线：组织结构（树中勾选的本地文件挂到目标下） → 导入配置的 PrevSteps → 上传文件 → 合并策略
    /// → 去掉不上传的文档 → 导入配置的 NextSteps → 保存(BatchDo) → 导入配置的 AsyncSteps（后台任务）。
    /// 导入配置名为 {Document|Drawing|DocumentCapp|Document3D}_Upload，扩展名不为空时为 ..._Upload_{扩展名}（见 SingleImportDocCfg）。
    /// 使用前须先调用 SetFolderAndDocType。
    /// </summary>
    public abstract class AbstractFactory_Upload
    {
        protected BritezaForm m_frm;
        protected string m_strExtend;
        protected BritezaGraphNode m_jnodeTarFolder;
        protected UltraTree m_tree;
        protected string m_strFolderType = "";
        protected string m_strDocType = "";

        public AbstractFactory_Upload(BritezaForm _frm, string _strExtend, BritezaGraphNode _jnodeTarFolder, UltraTree _tree)
        {
            m_frm = _frm;
            // A null extension becomes empty, so the name in GetImportCfgName gets no "_" suffix.
            m_strExtend = _strExtend ?? "";
            m_jnodeTarFolder = _jnodeTarFolder;
            m_tree = _tree;
        }

        protected abstract BaseImportDoc GetImportDoc();
        protected abstract BaseImportFolder GetImportFolder();
        /// <summary>设置父对象类型（取自目标节点）与文档类型</summary>
        public abstract void SetFolderAndDocType(string _docType);
        protected abstract IStepDoUpload _GetStep_MegerStrategy();
        protected abstract IStepDoUpload _GetStep_OrganizeStructure();
        protected abstract IStepDoUpload _GetStep_RemoveNotUploadDoc();
        protected abstract IStepDoUpload _GetStep_Upload();

        public string DocType { get { return m_strDocType; } }
        public string FolderType { get { return m_strFolderType; } }

        /// <summary>文档类型在配置名中的写法：PdmDocumentRev→Document、PdmDrawingRev→Drawing、PdmCappDocumentRev→DocumentCapp、Pdm3DDocumentRev→Document3D</summary>
        public static string GetDocKind(string _strDocType)
        {
            // Matching ignores case. A null or unknown type falls to default and throws.
            switch ((_strDocType ?? "").ToLowerInvariant())
            {
                case "pdmdocumentrev": return "Document";
                case "pdmdrawingrev": return "Drawing";
                case "pdmcappdocumentrev": return "DocumentCapp";
                case "pdm3ddocumentrev": return "Document3D";
                default: throw new ITMException(emErrorCodeLevel.Error, "未知的文档类型[" + _strDocType + "]");
            }
        }

        /// <summary>本工厂使用的导入配置名</summary>
        public string GetImportCfgName()
        {
            // Checked first so that an unset type reports the SetFolderAndDocType message, not
            // "unknown document type".
            _CheckType();
            string strName = GetDocKind(m_strDocType) + "_Upload";
            // Example: PdmDrawingRev with extension "dwg" gives "Drawing_Upload_dwg"; with no
            // extension it gives "Drawing_Upload".
            return string.IsNullOrEmpty(m_strExtend) ? strName : strName + "_" + m_strExtend;
        }

        /// <summary>本工厂使用的导入配置；没有配置时只执行固定的步骤（返回 null）</summary>
        public ImportDocCfg GetImportCfg()
        {
            return SingletonBase<SingleImportDocCfg>.Instance.GetImportDocCfg(GetImportCfgName());
        }

        /// <summary>把本地文件夹、文件装入上传树（文件夹连同其下内容），经过滤器筛选</summary>
        public void LoadLocalPaths(IList<string> _lstPath, FilterManager _filterMgr)
        {
            _CheckType();
            if (m_tree == null || _lstPath == null)
            {
                return;
            }
            // A path is either a folder or a file. A path that exists as neither is dropped
            // without notice.
            List<string> lstFolder = _lstPath.Where(Directory.Exists).ToList();
            List<string> lstFile = _lstPath.Where(File.Exists).ToList();
            // Paths already at the tree root, compared ignoring case, are not loaded again. Only
            // root nodes are compared.
            HashSet<string> hsLoaded = new HashSet<string>(m_tree.Nodes.Cast<UltraTreeNode>().Select(o => _GetPath(o)), StringComparer.OrdinalIgnoreCase);
            // EndUpdate sits in finally, so the tree repaints again even when a filter or a
            // directory read throws.
            m_tree.BeginUpdate();
            try
            {
                // Folder roots are added before file roots.
                foreach (UltraTreeNode tnode in GetImportFolder().GetTreeNode(lstFolder.Where(o => !hsLoaded.Contains(o)).ToList(), _filterMgr))
                {
                    m_tree.Nodes.Add(tnode);
                }
                foreach (UltraTreeNode tnode in GetImportDoc().GetTreeNode(lstFile.Where(o => !hsLoaded.Contains(o)).ToList(), _filterMgr))
                {
                    m_tree.Nodes.Add(tnode);
                }
                m_tree.ExpandAll();
            }
            finally
            {
                m_tree.EndUpdate();
            }
        }

        static string _GetPath(UltraTreeNode _tnode)
        {
            BritezaGraphNode jnode = _tnode.Tag as BritezaGraphNode;
            // Nodes without a graph node or entity map to an empty path.
            return jnode == null || jnode.entity == null ? "" : jnode.entity.GetPropVal("fullpath");
        }

        /// <summary>按导入配置创建上传对话框的扩展控件</summary>
        public IList<BaseControl_Upload> CreateExtendControls()
        {
            IList<BaseControl_Upload> lst = new List<BaseControl_Upload>();
            ImportDocCfg cfg = GetImportCfg();
            if (cfg == null)
            {
                return lst;
            }
            foreach (CustomClassCfg item in cfg.ExtendControls)
            {
                // The arguments (ExtendFlag, Param) must match the two-string constructor of
                // BaseControl_Upload.
                object obj = ReflectHelper.CreateCoClass(item.AssemblyName, item.ClassName, new object[] { item.ExtendFlag, item.Param });
                BaseControl_Upload ctrl = obj as BaseControl_Upload;
                if (ctrl == null)
                {
                    // The first bad entry throws, and controls already created for this call are
                    // not returned.
                    throw new ITMException(emErrorCodeLevel.Error, string.Format("扩展控件[{0}]必须继承[BaseControl_Upload]", item.ClassName));
                }
                lst.Add(ctrl);
            }
            return lst;
        }

        /// <summary>
        /// 执行上传：_controlResult 为扩展控件结果（步骤动态读取其属性），_dctParam 为传给各步骤的参数表。返回保存后的图。
        /// </summary>
        public BritezaGraph DoUpload(object _controlResult, Dictionary<string, object> _dctParam)
        {
            _CheckType();
            // One dictionary instance goes to every configured and background step, so a value one
            // step writes is seen by later ones.
            Dictionary<string, object> dctParam = _dctParam ?? new Dictionary<string, object>();
            ImportDocCfg cfg = GetImportCfg();

            List<IStepDoUpload> lstSteps = new List<IStepDoUpload>();
            // The order is fixed. The structure step starts from no graph, and each later step
            // gets the graph the previous one returned.
            lstSteps.Add(_GetStep_OrganizeStructure());
            if (cfg != null)
            {
                // AddRange enumerates at once, so every configured step is created before any step
                // runs. A bad class name fails before anything is uploaded.
                lstSteps.AddRange(cfg.PrevSteps.Select(o => _CreateStep(o, _controlResult, dctParam)));
            }
            lstSteps.Add(_GetStep_Upload());
            lstSteps.Add(_GetStep_MegerStrategy());
            lstSteps.Add(_GetStep_RemoveNotUploadDoc());
            if (cfg != null)
            {
                lstSteps.AddRange(cfg.NextSteps.Select(o => _CreateStep(o, _controlResult, dctParam)));
            }

            BritezaGraph jgraph = null;
            foreach (IStepDoUpload step in lstSteps)
            {
                // The first step receives null. The second argument is always null.
                jgraph = step.DoExecute(jgraph, null);
            }
            // Saving happens once, after every synchronous step. If any step throws, nothing is
            // saved.
            jgraph = new WebPersistenceMgr(null).BatchDo(null, jgraph, true);

            if (cfg != null)
            {
                // Background steps run only after the save and get the saved graph. A failure here
                // throws although the save is already done.
                foreach (CustomClassCfg item in cfg.AsyncSteps)
                {
                    // The arguments (parameter table, ExtendFlag, Param) must match the
                    // BaseAsyncStepDoUpload constructor.
                    object obj = ReflectHelper.CreateCoClass(item.AssemblyName, item.ClassName, new object[] { dctParam, item.ExtendFlag, item.Param });
                    BaseAsyncStepDoUpload step = obj as BaseAsyncStepDoUpload;
                    if (step == null)
                    {
                        throw new ITMException(emErrorCodeLevel.Error, string.Format("后台步骤[{0}]必须继承[BaseAsyncStepDoUpload]", item.ClassName));
                    }
                    step.DoExecute(jgraph);
                }
            }
            return jgraph;
        }

        private IStepDoUpload _CreateStep(CustomClassCfg _cfg, object _controlResult, Dictionary<string, object> _dctParam)
        {
            // The order of these seven arguments must match the constructor of the configured
            // class.
            object obj = ReflectHelper.CreateCoClass(_cfg.AssemblyName, _cfg.ClassName,
                new object[] { m_frm, m_strFolderType, m_strDocType, _controlResult, _dctParam, _cfg.ExtendFlag, _cfg.Param });
            BaseStepDoUpload step = obj as BaseStepDoUpload;
            if (step == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("自定义操作类[{0}]必须继承[BaseStepDoUpload]", _cfg.ClassName));
            }
            return step;
        }

        private void _CheckType()
        {
            // Both types are required. Each public entry point calls this before using them.
            if (string.IsNullOrEmpty(m_strDocType) || string.IsNullOrEmpty(m_strFolderType))
            {
                throw new ITMException(emErrorCodeLevel.Error, "未设置上传的父对象类型与文档类型（SetFolderAndDocType）！");
            }
        }
    }
}
