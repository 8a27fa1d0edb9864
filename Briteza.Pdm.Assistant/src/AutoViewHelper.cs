/*
 * Keeps a per-object cache of embedded preview forms and downloaded preview files, keyed by the
 * object's key string and compared without regard to case. Each key holds a list of AutoViewData
 * entries told apart by temp folder prefix or by full file path. Lookups scan that list
 * newest-first, drop entries whose form is gone and reuse the first match; otherwise they build a
 * new form and append it. CreateViewHelper does the downloading, either synchronously or behind a
 * wait helper that hands the opened file back to the form through Invoke. The number of cached
 * keys is bounded by a configured limit, and keys are evicted from the front of the dictionary.
 */
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.Configuration;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Assistant;
using RightObjDocumentHelper = Briteza.Pdm.Assistant.RightObjDocumentHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 自动视图助手,根据指定的对象和波次打开对应的对象结构图视图
    /// </summary>
    public class AutoViewHelper
    {
        /// <summary>
        /// 获得单例对象
        /// </summary>
        /// <returns></returns>
        public static AutoViewHelper GetInstance()
        {
            // Created on the first call; every later call returns the same instance, so all
            // callers share one cache.
            if (m_instance == null)
            {
                m_instance = new AutoViewHelper();
            }

            return m_instance;
        }
        private static AutoViewHelper m_instance = null;
        #region 成员变量
        //多结构图缓存最大值
        private int m_objTabFormCacheNum = 20;
        /// <summary>
        /// 键值:Type_ID(例如: WorkPart_1666);值:多结构图缓存
        /// </summary>
        private Dictionary<string, IList<AutoViewData>> m_dctMapView = new Dictionary<string, IList<AutoViewData>>(StringComparer.OrdinalIgnoreCase);
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public AutoViewHelper()
        {
            // Replaces the default of 20 with the configured limit. The limit counts object keys,
            // not forms, and eviction fires only when the count is already above it. With a limit
            // of 20, a dictionary holding 20 keys gains a 21st without any eviction. At 21 keys
            // one key is evicted and a new one is added, so the dictionary stays at 21.
            m_objTabFormCacheNum = SingleDocTreeCfg.GetInstance().nObjTabFormCacheNum;
        }
        #endregion


        /// <summary>
        /// 通过previewitr得到预览对象
        /// </summary>
        /// <param name="_docObj"></param>
        /// <param name="_strTempFolderPrefix"></param>
        /// <returns></returns>
        public FormAutoView GetFormAutoView(BritezaObject _docObj, string _strTempFolderPrefix)
        {
            try
            {
                //对象的唯一键值
                string strObjKey = _docObj.GetKeyString();
                //得到缓存的对象
                if (m_dctMapView.ContainsKey(strObjKey))
                {
                    IList<AutoViewData> lstAutoViewData = m_dctMapView[strObjKey];
                    // A null or empty list is treated as a miss: the key is dropped and
                    // _GenerateNewForm starts a fresh list for it.
                    if (lstAutoViewData == null || lstAutoViewData.Count == 0)
                    {
                        //清除无效的缓存
                        m_dctMapView.Remove(strObjKey);
                        return _GenerateNewForm(_docObj, _strTempFolderPrefix);
                    }

                    //找到相同的临时文件夹前缀
                    AutoViewData lastTabViewData = null;
                    // Walks backwards so that RemoveAt never shifts an index still to be visited,
                    // and so that the most recently appended entry wins when several share a
                    // prefix. The scan stops at the first match, so disposed entries older than
                    // the match stay in the list.
                    for (int n = lstAutoViewData.Count - 1; n >= 0; n--)
                    {
                        AutoViewData tabViewDataTemp = lstAutoViewData[n];
                        //清除已关闭的过期窗口
                        if (tabViewDataTemp.IsDisposed)
                        {
                            lstAutoViewData.RemoveAt(n);
                            continue;
                        }

                        //找到相同的临时文件夹前缀
                        if (tabViewDataTemp.IsSameTempFolderPrefix(_strTempFolderPrefix))
                        {
                            lastTabViewData = tabViewDataTemp;
                            break;
                        }
                    }

                    // No live form exists for this prefix, so a new form is built and appended to
                    // this key's existing list.
                    if (lastTabViewData == null)
                    {
                        return _GenerateNewForm(_docObj, _strTempFolderPrefix);
                    }
                    return lastTabViewData.formView;
                }

                return _GenerateNewForm(_docObj, _strTempFolderPrefix);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 通过previewitr得到预览对象
        /// </summary>
        /// <param name="_docObj"></param>
        /// <param name="_strTempFolderPrefix"></param>
        /// <returns></returns>
        public string GetViewFile(BritezaObject _docObj, string _strTempFolderPrefix)
        {
            //对象的唯一键值
            string strObjKey = _docObj.GetKeyString();

            // Same lookup as GetFormAutoView, but each miss downloads the file synchronously and
            // caches only its path. CreateView is never called on these helpers, so
            // CreateViewHelper.FormView is still null and the cached entry carries no form.
            if (m_dctMapView.ContainsKey(strObjKey))
            {
                IList<AutoViewData> lstAutoViewData = m_dctMapView[strObjKey];
                if (lstAutoViewData == null || lstAutoViewData.Count == 0)
                {
                    //清除无效的缓存
                    m_dctMapView.Remove(strObjKey);

                    // Passing null means a revision download has no wait form to attach to.
                    CreateViewHelper createViewHelperTemp = new CreateViewHelper(_docObj, _strTempFolderPrefix);
                    createViewHelperTemp.DownLoadFile(null);

                    //加入缓存
                    AutoViewData tabViewData2 = new AutoViewData();
                    tabViewData2.Key = strObjKey;
                    tabViewData2.strPathFile = createViewHelperTemp.FilePath;
                    tabViewData2.strTempFolderPrefix = createViewHelperTemp.ViewTempFolderPrefix;
                    tabViewData2.formView = createViewHelperTemp.FormView;
                    // Replaces the empty list rather than appending to it.
                    m_dctMapView[strObjKey] = new List<AutoViewData>() { tabViewData2 };

                    return tabViewData2.strPathFile;
                }


                //找到相同的临时文件夹前缀
                AutoViewData lastTabViewData = null;
                // Backwards scan with removal of closed entries, matching on prefix as in
                // GetFormAutoView.
                for (int n = lstAutoViewData.Count - 1; n >= 0; n--)
                {
                    AutoViewData tabViewDataTemp = lstAutoViewData[n];
                    //清除已关闭的过期窗口
                    if (tabViewDataTemp.IsDisposed)
                    {
                        lstAutoViewData.RemoveAt(n);
                        continue;
                    }

                    //找到相同的临时文件夹前缀
                    if (tabViewDataTemp.IsSameTempFolderPrefix(_strTempFolderPrefix))
                    {
                        lastTabViewData = tabViewDataTemp;
                        break;
                    }
                }
                if (lastTabViewData == null)
                {
                    CreateViewHelper createViewHelperTemp = new CreateViewHelper(_docObj, _strTempFolderPrefix);
                    createViewHelperTemp.DownLoadFile(null);

                    //加入缓存
                    AutoViewData tabViewData2 = new AutoViewData();
                    tabViewData2.Key = strObjKey;
                    tabViewData2.strPathFile = createViewHelperTemp.FilePath;
                    tabViewData2.strTempFolderPrefix = createViewHelperTemp.ViewTempFolderPrefix;
                    tabViewData2.formView = createViewHelperTemp.FormView;
                    // Appends to the list already stored under this key. None of the branches in
                    // this method checks the cache limit or evicts a key.
                    m_dctMapView[strObjKey].Add(tabViewData2);

                    return tabViewData2.strPathFile;
                }


                // Returns the cached path without checking that the file is still on disk.
                return lastTabViewData.strPathFile;
            }

            //先查找相同的临时文件夹前缀
            CreateViewHelper createViewHelper = new CreateViewHelper(_docObj, _strTempFolderPrefix);
            createViewHelper.DownLoadFile(null);
            //加入缓存
            AutoViewData tabViewData = new AutoViewData();
            tabViewData.Key = strObjKey;
            tabViewData.strPathFile = createViewHelper.FilePath;
            tabViewData.strTempFolderPrefix = createViewHelper.ViewTempFolderPrefix;
            tabViewData.formView = createViewHelper.FormView;
            m_dctMapView[strObjKey] = new List<AutoViewData>() { tabViewData };

            return tabViewData.strPathFile;
        }

        /// <summary>
        /// 通过文件路径得到预览窗口对象
        /// </summary>
        /// <param name="_docObj"></param>
        /// <param name="_strPathFile"></param>
        /// <returns></returns>
        public FormAutoView GetViewForm(BritezaObject _docObj, string _strPathFile)
        {
            // Looks up by file path instead of by prefix. On a miss, that path also becomes the
            // form title and the source of the entry's prefix in _CreateNewForm.
            string strObjKey = _docObj.GetKeyString();

            //得到缓存的对象
            if (m_dctMapView.ContainsKey(strObjKey))
            {
                IList<AutoViewData> lstAutoViewData = m_dctMapView[strObjKey];
                if (lstAutoViewData == null || lstAutoViewData.Count == 0)
                {
                    m_dctMapView.Remove(strObjKey);
                    return _CreateNewForm(strObjKey, _strPathFile);
                }

                AutoViewData tabViewDataTemp = null;
                for (int n = lstAutoViewData.Count - 1; n >= 0; n--)
                {
                    AutoViewData tabViewData = lstAutoViewData[n];
                    //清除已关闭的过期窗口
                    if (tabViewData.IsDisposed)
                    {
                        lstAutoViewData.RemoveAt(n);
                        continue;
                    }

                    // IsSamePath normalizes both sides with Path.GetFullPath and ignores case, so
                    // "C:\a\..\b.pdf" matches "c:\B.PDF". Entries made by _GenerateNewForm hold an
                    // empty path and never match here.
                    if (tabViewData.IsSamePath(_strPathFile))
                    {
                        tabViewDataTemp =tabViewData;
                        break;
                    }
                }

                if (tabViewDataTemp == null)
                {                   
                    return _CreateNewForm(strObjKey, _strPathFile);
                }
                return tabViewDataTemp.formView;
            }

            return _CreateNewForm(strObjKey, _strPathFile);
        }
        /// <summary>
        /// 重新生成自动视图,不从缓存取数据
        /// </summary>
        /// <param name="_docObj"></param>
        /// <param name="_strTempFolderPrefix"></param>
        /// <returns></returns>
        public FormAutoView ReloadFormAutoView(BritezaObject _docObj, string _strTempFolderPrefix)
        {
            try
            {
                //清除缓存
                ClearFormAutoViewCache(_docObj);
                // The key was just removed and its forms closed, whatever their prefix, so the new
                // form starts a fresh one-entry list for the object.
                return _GenerateNewForm(_docObj, _strTempFolderPrefix);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 清除窗口缓存
        /// </summary>
        /// <param name="_docObj">指定对象的缓存</param>
        public void ClearFormAutoViewCache(BritezaObject _docObj)
        {
            //对象的唯一键值
            string strObjKey = _docObj.GetKeyString();
            // Closes every cached form of this object, for every prefix and path, then forgets the
            // key. An object with no cached key is ignored.
            if (m_dctMapView.ContainsKey(strObjKey))
            {
                IList<AutoViewData> lstAutoViewData = m_dctMapView[strObjKey];
                foreach (AutoViewData tabViewDataTmp in lstAutoViewData)
                {
                    // Entries cached by GetViewFile carry no form, so they are skipped here.
                    if (tabViewDataTmp.formView != null)
                    {
                        // Only Close is called here, while eviction in _GenerateNewForm and
                        // _CreateNewForm goes through AutoViewData.Close, which also disposes the
                        // form.
                        tabViewDataTmp.formView.Close();
                    }
                }

                m_dctMapView.Remove(strObjKey);
            }
        }
        /// <summary>
        /// 自动视图,生成新的窗口对象
        /// </summary>
        /// <param name="_docObj"></param>
        /// <param name="_strTempFolderPrefix"></param>
        /// <returns></returns>
        private FormAutoView _GenerateNewForm(BritezaObject _docObj, string _strTempFolderPrefix)
        {
            //维护缓存最大次数
            if (m_dctMapView.Count > m_objTabFormCacheNum)
            {
                //remove掉最早的页签
                string strKey = m_dctMapView.Keys.ToArray()[0];
                // Evicts the first key in the dictionary's enumeration order and closes and
                // disposes all its forms. That key may be the one being requested, in which case
                // the new entry starts a new list.
                foreach (AutoViewData tabViewDataTmp in m_dctMapView[strKey])
                {
                    tabViewDataTmp.Close();
                }

                m_dctMapView.Remove(strKey);
            }


            //对象的唯一键值
            string strObjKey = _docObj.GetKeyString();

            // The form is made a non-top-level child that fills its host, so it can be placed
            // inside another container. CreateView loads the content through a wait helper, so the
            // form may be returned before its file is open.
            FormAutoView formView = new FormAutoView();
            formView.Dock = System.Windows.Forms.DockStyle.Fill;//停靠
            formView.TopLevel = false;
            formView.Visible = true;
            formView.Text = new BritezaObjectRef(_docObj).GetLabel();//设置标题


            //创建视图
            CreateViewHelper createViewHelper = new CreateViewHelper(_docObj, _strTempFolderPrefix);
            createViewHelper.CreateView(formView);

            //加入缓存
            AutoViewData tabViewData = new AutoViewData();
            tabViewData.formView = formView;
            // The download path is not known yet when the entry is cached, so the path stays empty
            // and the entry can only be matched by prefix.
            tabViewData.strPathFile = "";
            tabViewData.strTempFolderPrefix = _strTempFolderPrefix;
            tabViewData.Key = strObjKey;



            if (m_dctMapView.ContainsKey(strObjKey))
            {
                m_dctMapView[strObjKey].Add(tabViewData);
            }
            else
            {
                m_dctMapView[strObjKey] = new List<AutoViewData>() { tabViewData };
            }

            return formView;
        }
        /// <summary>
        /// 自动视图,生成新的窗口对象
        /// </summary>
        /// <param name="_strKey"></param>
        /// <param name="_strPathFile"></param>
        /// <returns></returns>
        private FormAutoView _CreateNewForm(string _strKey, string _strPathFile)
        {
            //维护缓存最大次数
            if (m_dctMapView.Count > m_objTabFormCacheNum)
            {
                //remove掉最早的页签
                string strKey = m_dctMapView.Keys.ToArray()[0];
                foreach (AutoViewData tabViewDataTmp in m_dctMapView[strKey])
                {
                    tabViewDataTmp.Close();
                }

                m_dctMapView.Remove(strKey);
            }


            FormAutoView formView = new FormAutoView();
            formView.Dock = System.Windows.Forms.DockStyle.Fill;//停靠
            formView.TopLevel = false;
            formView.Visible = true;
            formView.Text = Path.GetFileName(_strPathFile);//设置标题
            // Opens the file directly on the calling thread, with no wait helper, unlike
            // _GenerateNewForm.
            formView.OpenFile(_strPathFile);

            //加入缓存
            AutoViewData tabViewData = new AutoViewData();
            tabViewData.formView = formView;
            tabViewData.strPathFile = _strPathFile;
            tabViewData.Key = _strKey;
            FileInfo fileInfo = new FileInfo(_strPathFile);
            // The prefix is taken from the grandparent folder of the file, matching the layout
            // that DownLoadFile builds. For C:\cache\Pref\rev_12\a.pdf the directory is rev_12 and
            // its parent is Pref, so the prefix is "Pref". The file must therefore sit at least
            // two folders below a drive root.
            tabViewData.strTempFolderPrefix = fileInfo.Directory.Parent.Name;


            if (m_dctMapView.ContainsKey(_strKey))
            {
                m_dctMapView[_strKey].Add(tabViewData);
            }
            else
            {
                m_dctMapView[_strKey] = new List<AutoViewData>() { tabViewData };
            }

            return formView;
        }
    }

    /// <summary>
    /// 自动视图数据
    /// </summary>
    class AutoViewData
    {
        #region 成员用法
        //视图窗口
        public FormAutoView formView;
        //文件数据路径
        public string strPathFile
        {
            get
            {
                return m_strPathFile;
            }
            set
            {
                // Non-empty values are stored as full paths so that IsSamePath compares normalized
                // strings; null and empty values are stored unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    m_strPathFile = Path.GetFullPath(value);
                    return;
                }
                m_strPathFile = value;
            }
        }
        //是否相同路径
        public bool IsSamePath(string _strPath)
        {
            // Path.GetFullPath throws for a null or empty argument, so callers must pass a real
            // path.
            string strPath = Path.GetFullPath(_strPath);
            return strPathFile.Equals(strPath, StringComparison.CurrentCultureIgnoreCase);
        }
        //唯一(BritezaClass_ID)
        public string Key = "";

        //临时文件夹名称'后缀'
        public string strTempFolderPrefix="";


        //是否相同临时文件夹前缀
        public bool IsSameTempFolderPrefix(string _strTempFolderPrefix)
        {
            // The comparison ignores case under the current culture. The stored prefix comes
            // either from the caller or, in _CreateNewForm, from a folder name.
            return strTempFolderPrefix.Equals(_strTempFolderPrefix, StringComparison.CurrentCultureIgnoreCase);
        }
        #endregion
        #region 内置方法
        /// <summary>
        /// 是否释放
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                // A null form counts as disposed, so entries without a form are removed by the
                // next scan of their list in AutoViewHelper.
                return formView == null || formView.IsDisposed;
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void Close()
        {
            // A missing or already disposed form is skipped, so a second call does nothing.
            if (formView != null && !formView.IsDisposed)
            {
                formView.Close();
                //release exe
                formView.Dispose();
            }
        }

        #endregion

        #region 成员变量

        //文件数据路径
        private string m_strPathFile = "";

        #endregion
    }


    /// <summary>
    /// Downloads one document object's file into the application cache and, when given a form,
    /// opens the file in it. FilePath and FormView stay empty until DownLoadFile or CreateView has
    /// run.
    /// </summary>
    public class CreateViewHelper
    {
        #region 成员变量
        private BritezaObject m_jobjDoc;
        private FormAutoView m_formView;

        private bool m_bRefreshDataError = false;

        #endregion
        #region 成员属性

        public string FilePath
        {
            get
            {
                return m_strPath;
            }
        }

        public string ViewTempFolderPrefix
        {
            get
            {
                return m_strViewTempFolderPrefix;
            }
        }


        public FormAutoView FormView
        {
            get
            {
                return m_formView;
            }
        }
        #endregion

        /// <summary>
        /// Folder name that the revision branch of DownLoadFile places between the cache root and
        /// the object's own folder.
        /// </summary>
        private string m_strViewTempFolderPrefix = "";//临时文件夹名称"后缀"

        private string m_strPath = "";//文件数据路径

        public CreateViewHelper(BritezaObject _docObj, string _strViewTempFolderPrefix)
        {
            m_jobjDoc = _docObj;
            m_strViewTempFolderPrefix = _strViewTempFolderPrefix;
        }
        /// <summary>
        /// Hands the load to a BritezaWaitHelper bound to the form: StartAutoFinish triggers
        /// EventInitData, which runs _GenerateView. The cancel button is hidden, and _GenerateView
        /// never reads the cancellation token.
        /// </summary>
        public void CreateView(FormAutoView _formView)
        {
            m_formView = _formView;

            BritezaWaitHelper waitHelper = new BritezaWaitHelper("正在加载...", true, 0, 100);
            waitHelper.SetFormAssign(_formView);
            waitHelper.SetAttachControl(_formView);
            waitHelper.EventInitData += _GenerateView;
            waitHelper.StartAutoFinish();

            waitHelper.SetBtnCancelVisible(false);
        }
        private void _GenerateView(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {

            // The download runs first; the path it returns is the one _ShowView opens.
            m_strPath = DownLoadFile(null);


            FuncDeleShowDetail m_inviske = _ShowView;    //外部视图加载必须要将控件转移
            // Control.Invoke runs _ShowView on the thread that owns the form's handle, whichever
            // thread raises this event, and waits for it to return.
            m_formView.Invoke(m_inviske);
        }
        #region 内置方法
        private delegate void FuncDeleShowDetail();
        #endregion
        #region 获得文档
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="_frmWaiterAssgin"></param>
        public string DownLoadFile(Form _frmWaiterAssgin)
        {
            // The four iteration types, matched without regard to case, are downloaded by
            // PdmDocumentItrRef straight into the cache root. Every other type is handled as a
            // revision and goes into a per-prefix, per-object subfolder.
            if (m_jobjDoc.type.Equals("Pdm3DDocumentItr", StringComparison.CurrentCultureIgnoreCase) || m_jobjDoc.type.Equals("PdmDocumentItr", StringComparison.CurrentCultureIgnoreCase) || m_jobjDoc.type.Equals("PdmCappDocumentItr", StringComparison.CurrentCultureIgnoreCase) || m_jobjDoc.type.Equals("PdmDrawingItr", StringComparison.CurrentCultureIgnoreCase))
            {
                //不下载关联附件
                PdmDocumentItrRef docitrRef = new PdmDocumentItrRef(null, m_jobjDoc, null);

                string strAppPath = SinglePathMgr.GetInstance().GetCachePath_App();
                string strFilePostfix;
                if (PdmFileHelper.IsFolderNameWithoutPoint(m_jobjDoc.GetPropVal("name")))
                {
                    strFilePostfix = m_jobjDoc.GetKeyString2();
                }
                else
                {
                    strFilePostfix = m_jobjDoc.GetKeyString();
                }
                // This branch uses neither the temp folder prefix nor _frmWaiterAssgin.
                m_strPath = docitrRef.DownLoadItrForDownload(strAppPath, null);
                return m_strPath;
            }
            else
            {
                //附件 标准件 图纸 
                PdmDocumentRevRef revRef = new PdmDocumentRevRef(m_jobjDoc, null, null);
                revRef.SetFormAssign(_frmWaiterAssgin);

                string strAppPath = SinglePathMgr.GetInstance().GetCachePath_App();
                string strFilePostfix;
                // The object folder is named with GetKeyString2 when the name property passes
                // IsFolderNameWithoutPoint, and with GetKeyString otherwise.
                if (PdmFileHelper.IsFolderNameWithoutPoint(m_jobjDoc.GetPropVal("name")))
                {
                    strFilePostfix = m_jobjDoc.GetKeyString2();
                }
                else
                {
                    strFilePostfix = m_jobjDoc.GetKeyString();
                }
                //拼接  c:/'strTempFolderPrefix'/rev_十进制objectid
                strAppPath = Path.Combine(strAppPath, m_strViewTempFolderPrefix, strFilePostfix);
                m_strPath = revRef.DownloadFileForView(strAppPath, null);
                return m_strPath;
            }
        }
        #endregion

        private void _ShowView()
        {
            if (m_bRefreshDataError)
            {
                return;
            }
            m_formView.OpenFile(m_strPath);
            // Tag is set to PanelShow only after OpenFile has returned.
            m_formView.Tag = m_formView.PanelShow;
        }
    }

}
