/*
 * Manages screenshot annotations ("postils") on PDM document iterations. A capture dialog produces
 * an image, which is saved to the app's temp cache, uploaded, and linked to the document in one
 * graph batch. Queries and deletes use the same graph model: the document is the root node marked
 * attach, and postil nodes hang under it marked create or detach. Two private lookups map the
 * document's type to the role name used in queries and the relation type used when linking. Only
 * four document types are supported, and any other type raises ITMException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FormsEx;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.DevControl;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Configuration.ItrFileCfg;
using Briteza.Pdm.Integration.Office.Client;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.Global;


namespace Briteza.Pdm.Assistant
{
    public class ScreenShotHelper
    {
        /// <summary>
        /// Builds a two-level graph. The existing document is attached, not re-saved, and the
        /// uploaded file is created as a child through a new link. BatchDo then persists the graph
        /// in one call. The upload runs before the type lookup, so an unsupported type throws only
        /// after the file is already on the server.
        /// </summary>
        private void _UploadPostil(BritezaObject _objDocItr, String _strPostilPathFile)
        {
            BritezaObject objPostilItr = FileUploadHelper.RawUpload(_strPostilPathFile, null);

            BritezaGraphNode jNode = new BritezaGraphNode();
            jNode.strategy = InterfaceOperation.attach;
            jNode.entity = _objDocItr;

            BritezaGraphNode jNode2 = new BritezaGraphNode();
            jNode2.entity = objPostilItr;
            jNode2.relation = new BritezaLink();
            jNode2.relation.lType = GetRelation_ItrPostilFile(_objDocItr);
            jNode2.strategy = InterfaceOperation.create;
            jNode.AddChildNode(jNode2);
            
            BritezaGraph objGraph=new BritezaGraph();
            objGraph.roots.Add(jNode);

            WebPersistenceMgr persistMgr = new WebPersistenceMgr(null);
            persistMgr.BatchDo(null, objGraph, true);
        }
        
        /// <summary>
        /// Returns false if the capture dialog is cancelled, and true only after the save and
        /// upload complete; any exception from either step propagates unchanged.
        /// </summary>
        public bool DoPostil(BritezaObject _objPdmDocItr)
        {
            try
            {
                using (CaptureImageTool form = new CaptureImageTool())//截图工具
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        string strAppDir = SinglePathMgr.GetInstance().GetCacheTempPath_App();
                        // Builds the name as docname_[staffno]username_yyyyMMddHHmmss.jpg. Because
                        // the timestamp is to the second, two captures by the same user on the
                        // same document within one second produce the same path, and the second
                        // file replaces the first.
                        string strPostilPathFile = System.IO.Path.Combine(strAppDir, _objPdmDocItr.GetPropVal("name")
                            + "_[" + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + "]"
                            + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name")
                            + "_" + DateTime.Now.ToString(@"yyyyMMddHHmmss")
                            + ".jpg");
                        form.Image.Save(strPostilPathFile);   //png格式太大了，选用jpg格式

                        _UploadPostil(_objPdmDocItr, strPostilPathFile);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                throw;
            }           
        }

        /// <summary>
        /// Finds postils through the document's role name and returns their entities; the list is
        /// empty if none are linked, and an unsupported type throws before any query is made.
        /// </summary>
        public IList<BritezaObject> GetPostilObjects(BritezaObject _objPdmDocItr)
        {
            WebQueryMgr queryMgr = new WebQueryMgr(null);
            IList<BritezaGraphNode> jNodes = queryMgr.QueryRelatedGraphNode(
                null, _objPdmDocItr,
                GetRoleA_ItrPostilFile(_objPdmDocItr), null, null, false);

            IList<BritezaObject> objPostils = new List<BritezaObject>();

            foreach (BritezaGraphNode jNode in jNodes)
            {
                objPostils.Add(jNode.entity);
            }
            return objPostils;
        }

        /// <summary>
        /// Delegates to PdmDocumentItrRef, passing the optional wait helper through.
        /// </summary>
        public string DownloadPostil(BritezaObject _objPostil, WaitHelper _waitHelper = null)
        {
            return PdmDocumentItrRef.GetPostilFile(_objPostil, _waitHelper);
        }

        
        /// <summary>
        /// Reuses the queried nodes themselves, moving each under an attach root and marking it
        /// detach, so one batch removes every postil link.
        /// </summary>
        public void DeleteAllPostil(BritezaObject _objPdmDocItr)
        {
            WebQueryMgr queryMgr = new WebQueryMgr(null);
            IList<BritezaGraphNode> jNodesRelatedPostil = queryMgr.QueryRelatedGraphNode(
                null, _objPdmDocItr,
                GetRoleA_ItrPostilFile(_objPdmDocItr), null, null, false);

            // Nothing is linked, so no batch is sent to the server.
            if (jNodesRelatedPostil.Count == 0)
            {
                return;
            }

            BritezaGraph jGraph = new BritezaGraph();

            BritezaGraphNode jDocItrNode = new BritezaGraphNode();
            jGraph.roots.Add(jDocItrNode);

            jDocItrNode.entity = _objPdmDocItr;
            jDocItrNode.strategy = InterfaceOperation.attach;

            foreach (BritezaGraphNode jNode in jNodesRelatedPostil)
            {
                jDocItrNode.AddChildNode(jNode);
                jNode.strategy = InterfaceOperation.detach;
            }

            WebPersistenceMgr persistMgr = new WebPersistenceMgr(null);
            persistMgr.BatchDo(null, jGraph, true);
        }

        
        /// <summary>
        /// Unlike DeleteAllPostil, no query or type lookup runs here, so unsupported document types
        /// raise no ITMException; the caller supplies the postil to detach.
        /// </summary>
        public void DeletePostil(BritezaObject _objPdmDocItr, BritezaObject _objPostil)
        {
            BritezaGraph jGraph = new BritezaGraph();

            BritezaGraphNode jDocItrNode = new BritezaGraphNode();
            jGraph.roots.Add(jDocItrNode);

            jDocItrNode.entity = _objPdmDocItr;
            jDocItrNode.strategy = InterfaceOperation.attach;

            BritezaGraphNode jNode = new BritezaGraphNode();
            jNode.entity = _objPostil;

            jDocItrNode.AddChildNode(jNode);
            jNode.strategy = InterfaceOperation.detach;

            WebPersistenceMgr persistMgr = new WebPersistenceMgr(null);
            persistMgr.BatchDo(null, jGraph, true);
        }
        
        /// <summary>
        /// Matching ignores case, so "pdmdrawingitr" gives "PdmDrawingItrWithPostilFile". This role
        /// name drives both GetPostilObjects and DeleteAllPostil.
        /// </summary>
        private String GetRoleA_ItrPostilFile(BritezaObject _jobjItr)
        {
            string strPdmObjType = _jobjItr.type;
            if (strPdmObjType.Equals("PdmDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDocItrWithPostilFile";
            }
            else if (strPdmObjType.Equals("PdmDrawingItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDrawingItrWithPostilFile";
            }
            else if (strPdmObjType.Equals("Pdm3DDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "Pdm3DDocumentItrWithPostilFile";
            }
            else if (strPdmObjType.Equals("PdmCappDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmCappDocumentItrWithPostilFile";
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Error, "此对象类型[" + strPdmObjType + "]不支持批注");
            }
        }
        /// <summary>
        /// Must cover the same four types as GetRoleA_ItrPostilFile. Otherwise a postil could be
        /// linked under a relation that the role query never finds.
        /// </summary>
        private String GetRelation_ItrPostilFile(BritezaObject _jobjItr)
        {
            string strPdmObjType = _jobjItr.type;
            if (strPdmObjType.Equals("PdmDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDocumentItrPostilFile";
            }
            else if (strPdmObjType.Equals("PdmDrawingItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDrawingItrPostilFile";
            }
            else if (strPdmObjType.Equals("Pdm3DDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "Pdm3DDocumentItrPostilFile";
            }
            else if (strPdmObjType.Equals("PdmCappDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmCappDocumentItrPostilFile";
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Error, "此对象类型[" + strPdmObjType + "]不支持批注");
            }
        }
    }
}
