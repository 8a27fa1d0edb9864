/*
 * Finds each document-class node in the graph that has a resolvable local file and uploads each
 * distinct file once through FormUploadFiles. It then copies the returned "md5", "*SysFileID*" and
 * "*size*" onto every node that shares that file. Paths are made absolute and grouped ignoring
 * case, so nodes naming one file with different letter case share one upload. A missing file or a
 * cancelled upload dialog aborts the chain with an exception. The graph is changed in place and
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传步骤：把图中文档类节点的本地文件传到服务器（FormUploadFiles 显示进度），
    /// 并把文件的 MD5 写到节点上（服务器按 MD5 找到上传的文件，挂到文档版次下）。
    /// 本地文件依次取 *fullpath*、出库目录(*path) + 文件名（检入时；Creo 取最新的 .N 版本）、fullpath；
    /// 找到的路径同时写回 fullpath 与 *fullpath*，后面的步骤据此判断节点是否参与上传。
    /// </summary>
    public abstract class BaseStepDoUpload_Upload : BaseStepDoUpload
    {
        /// <summary>文档类</summary>
        protected abstract MetaClass DocClass { get; }

        public BaseStepDoUpload_Upload(BritezaForm _frm)
            : base(_frm, "", "", null, null, "", "")
        {
        }

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "上传对象为空，请检查勾选的文件！");
            }
            if (DocClass == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "未找到上传的文档类！");
            }

            // 同一文件只传一次：按路径（不区分大小写）归并
            IList<BritezaObject> lstUpload = new List<BritezaObject>();
            // Maps each full path to the entities of every node pointing at that file. lstUpload
            // gets one new object per key, in the order the paths are first seen.
            Dictionary<string, List<BritezaObject>> dctPath2Objs = new Dictionary<string, List<BritezaObject>>(StringComparer.OrdinalIgnoreCase);
            foreach (BritezaGraphNode jnode in _jgraph.GetAllNodes())
            {
                if (jnode.entity == null || !string.Equals(jnode.entity.type, DocClass.internalName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string strPath = _GetLocalFile(jnode.entity);
                // No local file means a document already on the server and not part of this
                // upload; it passes through untouched.
                if (string.IsNullOrEmpty(strPath))
                {
                    continue;
                }
                // A path that resolves but does not exist stops the whole step before any file is
                // uploaded.
                if (!File.Exists(strPath))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("本地文件不存在：{0}", strPath));
                }
                // Writing both properties makes a node found only through "*path" or "fullpath"
                // count as uploaded for later steps that test "*fullpath*".
                jnode.entity.SetPropVal("fullpath", strPath);
                jnode.entity.SetPropVal("*fullpath*", strPath);
                List<BritezaObject> lst;
                if (!dctPath2Objs.TryGetValue(strPath, out lst))
                {
                    dctPath2Objs[strPath] = lst = new List<BritezaObject>();
                    // The upload object is a new id-0 document carrying only the first node's name
                    // and the path, under the property name later given to FormUploadFiles.
                    BritezaObject objFile = new BritezaObject(0, DocClass.internalName);
                    objFile.SetPropVal("name", jnode.entity.GetPropVal("name"));
                    objFile.SetPropVal("*fullpath*", strPath);
                    lstUpload.Add(objFile);
                }
                lst.Add(jnode.entity);
            }
            if (lstUpload.Count == 0)
            {
                return _jgraph;
            }

            FormUploadFiles frmUpload = new FormUploadFiles(ref lstUpload, "*fullpath*");
            if (frmUpload.ShowDialog(m_frm) != DialogResult.OK)
            {
                throw new ITMException(emErrorCodeLevel.Information, "已取消上传文件！");
            }
            foreach (BritezaObject objFile in lstUpload)
            {
                // Each returned object's "*fullpath*" must still equal one of the dictionary keys,
                // otherwise this lookup throws.
                foreach (BritezaObject obj in dctPath2Objs[objFile.GetPropVal("*fullpath*")])
                {
                    obj.SetPropVal("md5", objFile.GetPropVal("md5"));
                    obj.SetPropVal("*SysFileID*", objFile.GetPropVal("*SysFileID*"));
                    obj.SetPropVal("*size*", objFile.GetPropVal("*size*"));
                }
            }
            return _jgraph;
        }

        /// <summary>节点对应的本地文件；没有本地文件（服务器上已有的节点）时为 ""</summary>
        protected virtual string _GetLocalFile(BritezaObject _jobj)
        {
            string strPath = _jobj.GetPropVal("*fullpath*");
            // Sources are tried in order. First the node's own "*fullpath*". Then, only when both
            // "*path" and "name" are set, CreoFileHelper.GetLastFile on the two joined, e.g.
            // "D:\co" and "a.prt" give "D:\co\a.prt". Last comes "fullpath".
            if (string.IsNullOrEmpty(strPath) && !string.IsNullOrEmpty(_jobj.GetPropVal("*path")) && !string.IsNullOrEmpty(_jobj.GetPropVal("name")))
            {
                // 出库的文档：出库目录下的文件（服务器对象上的 fullpath 可能是当初上传时的路径）
                strPath = CreoFileHelper.GetLastFile(Path.Combine(_jobj.GetPropVal("*path"), _jobj.GetPropVal("name")));
            }
            if (string.IsNullOrEmpty(strPath))
            {
                strPath = _jobj.GetPropVal("fullpath");
            }
            // Path.GetFullPath resolves relative paths against the current directory, so one file
            // written in different ways ends up as one dictionary key.
            return string.IsNullOrEmpty(strPath) ? "" : Path.GetFullPath(strPath);
        }
    }
}
