/*
 * Locates a part reference in a product tree form. It turns the reference's path key into graph
 * nodes and takes the first node as the part. A reverse query from that part, along two
 * product-class relations, finds the chain of product classes above it. That chain is joined with
 * the part path and passed to the form. A reference that is not the current snapshot is located
 * only down to its first node, and only if the user agrees.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Pdm.ObjectRef.Engineering;
using Briteza.Pdm.ObjectRef.WorkFlow;
using Briteza.Pdm.ObjectRef.BusinessModel;
using Briteza.Pdm.ObjectRef.BaseData;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.BusinessModule;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Newtonsoft.Json;
using Briteza.Base.Configuration;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.BusinessModule
{
    public static class PdmPartLocationHelper
    {
        public static void LocationPartInProductTree(BritezaObject _objPartReferenceInfo, FormProductMainTree _frmPrdTree)
        {
            IList<BritezaGraphNode> productPath = new List<BritezaGraphNode>();
            IList<BritezaGraphNode> partPath = new List<BritezaGraphNode>();

            // Each '^'-separated segment becomes one node; for example "A.12^B.34" gives two
            // nodes, built from (12, "A") and (34, "B"). The text after the first dot must parse
            // as a long, or long.Parse throws.
            string[] pathStrArr = _objPartReferenceInfo.GetPropVal("PathKeyString").Split('^');
            foreach (string pathStr in pathStrArr)
            {
                string[] keyArr = pathStr.Split('.');
                BritezaGraphNode graphNode = new BritezaGraphNode();
                partPath.Add(graphNode);
                graphNode.entity = new BritezaObject(long.Parse(keyArr[1]), keyArr[0]);
            }
            BritezaObject objPlmPart = partPath[0].entity;

            bool isAllowLocateLowVer = false;
            // When the reference is not the current snapshot, answering Yes allows a shallower
            // location, while No returns without touching the form.
            if (!_objPartReferenceInfo.GetBoolPropVal("syssnapshot__currentsn"))
            {
                if (DialogResult.Yes == MessageBox.Show("零件非当前版本，只能定位到产品，是否继续定位?",
                    "定位", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    isAllowLocateLowVer = true;
                }
                else
                {
                    return;
                }
            }

            IList<string> needReverseRels = new List<string>();
            needReverseRels.Add("PlmProductClassHierarchy");
            needReverseRels.Add("PlmProductClassProduct");

            WebQueryMgr wsm = new WebQueryMgr((BritezaObject)null);
            // The single root is the part itself, and it must have exactly one parent chain.
            BritezaGraphNode rootProductPath = wsm.ReverseQueryObjectGraph((BritezaObject)null, objPlmPart, needReverseRels, (IList<BritezaFieldItem>)null, false).roots[0];
            if (rootProductPath.children.Count != 1)
            {
                //零件未挂载到产品树上,但是又被引用,这要是出现,主要是操作的过失.如果非人为操作产生,出现这种状况时,一定是服务器代码的错误
                throw new Exception("当前产品没有找到大类挂载!");
            }

            rootProductPath = rootProductPath.children[0];
            // Follows the chain while each node has exactly one child. Inserting at index 0 makes
            // the topmost class the first element of the path.
            while (rootProductPath != null)
            {
                productPath.Insert(0, rootProductPath);
                if (rootProductPath.children.Count == 1)
                {
                    rootProductPath = rootProductPath.children[0];
                }
                else
                {
                    rootProductPath = null;
                }
            }


            // The full part path is appended only for current versions; otherwise only the part
            // node is appended.
            if (!isAllowLocateLowVer)
            {
                ((List<BritezaGraphNode>)productPath).AddRange(partPath);
            }
            else
            {
                productPath.Add(partPath[0]);
            }

            //去掉连线
            foreach (BritezaGraphNode node in productPath)
            {
                node.relation = null;
            }
            _frmPrdTree.LocationObject(productPath, (IList<BritezaGraphNode>)null);
        }

    }
}
