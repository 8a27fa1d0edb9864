/*
 * Provides eight check-in merge strategies, each an AbstractDoCheckin_MegerStrategy that fills in
 * only what varies by document kind: the revision meta class, how a document's current revision is
 * fetched, three right-check delegates, and the relation names to match. Three kinds have two or
 * three strategies each: PdmDocumentRev, PdmDrawingRev and PdmCappDocumentRev. Pdm3DDocumentRev
 * has one. Strategies of the same kind differ only in their relation lists. The meta class is
 * looked up by name on first use and cached in the inherited m_docClass field, and the form goes
 * straight to the base constructor.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FormsEx;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.ObjectRef;

using Briteza.Pdm.Assistant;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Pdm.FormsEx.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Works on PdmDocumentRev and matches only the document revision hierarchy relation.
    /// </summary>
    public class DoCheckin_MegerStrategy_DocumentHierarchy : AbstractDoCheckin_MegerStrategy
    {
        /// <summary>
        /// No fields are declared here, so the only state involved is the inherited cache and the
        /// form held by the base.
        /// </summary>
        public DoCheckin_MegerStrategy_DocumentHierarchy(BritezaForm _frm) : base(_frm) { }

        /// <summary>
        /// On the first read it asks MetaDictionary for PdmDocumentRev and stores the result, and
        /// later reads return the cached value. If the lookup leaves the field null, the next read
        /// tries again.
        /// </summary>
        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        /// <summary>
        /// Passes only the object's id to the document manager; the type carried by _jobj is not
        /// used.
        /// </summary>
        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentMgr.DocumentGetCurRev(_jobj.id);
        }


        /// <summary>
        /// Returns the delegate without calling it, here for the document revision check-in/out
        /// right.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        /// <summary>
        /// The non-revision check-in/out right from the same document helper.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutIn;
        }

        /// <summary>
        /// The view right comes from the helper's Base group rather than from Documentation.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDocumentHelper.Base.CheckView;
        }

        /// <summary>
        /// A new list on every call, so a caller may change it without affecting later calls.
        /// </summary>
        protected override IList<string> _GetMatchRelation()
        {
            return new List<string> { "PdmDocumentRevHierarchy" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// The 3D strategy: Pdm3DDocumentRev, the 3D manager and the 3D right helper. It is the only
    /// strategy here that matches a model-drawing relation.
    /// </summary>
    public class DoCheckin_MegerStrategy_Document3DHierarchy : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_Document3DHierarchy(BritezaForm _frm) : base(_frm) { }

        /// <summary>
        /// The same lazy caching as the other strategies, with Pdm3DDocumentRev as the class name.
        /// </summary>
        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("Pdm3DDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        /// <summary>
        /// Gets the current revision from the 3D document manager, again keyed only by id.
        /// </summary>
        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocument3DMgr.Document3DGetCurRev(_jobj.id);
        }


        /// <summary>
        /// All three rights come from RightObj3DDocumentHelper: the check-in/out rights from
        /// Documentation and the view right from Base.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObj3DDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObj3DDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObj3DDocumentHelper.Base.CheckView;
        }

        /// <summary>
        /// Two relations: model drawing and the 3D revision hierarchy.
        /// </summary>
        protected override IList<string> _GetMatchRelation()
        {
            return new List<string> { "Pdm3DDocumentRevModelDrawing", 
                "Pdm3DDocumentRevHierarchy" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Uses the same class, revision lookup and rights as the document-hierarchy strategy; it
    /// differs only by also matching folder relations.
    /// </summary>
    public class DoCheckin_MegerStrategy_FolderDocument : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_FolderDocument(BritezaForm _frm) : base(_frm) { }

        /// <summary>
        /// Caches the same PdmDocumentRev meta class as the document-hierarchy strategy.
        /// </summary>
        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentMgr.DocumentGetCurRev(_jobj.id);
        }


        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // A superset of the document-hierarchy list: the revision hierarchy plus the
            // folder-document and folder-hierarchy relations.
            return new List<string> { "PdmDocumentRevHierarchy", 
                "PdmFolderDocument", 
                "PdmFolderHierarchy" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// The drawing strategy for folders: PdmDrawingRev, the drawing manager and the drawing rights.
    /// </summary>
    public class DoCheckin_MegerStrategy_FolderDrawing : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_FolderDrawing(BritezaForm _frm) : base(_frm) { }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDrawingRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            // Fetches the current drawing revision by id from the drawing manager.
            return PdmWebDRDrawingMgr.DrawingGetCurRev(_jobj.id);
        }


        /// <summary>
        /// The revision and plain check-in/out rights both come from
        /// RightObjDrawingHelper.Documentation.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDrawingHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // Unlike the folder-document list, this one has no revision hierarchy relation.
            return new List<string> { "PdmFolderDrawing", 
                "PdmFolderHierarchy"};
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// The Capp strategy for folders: PdmCappDocumentRev, the Capp manager and the Capp right
    /// helper.
    /// </summary>
    public class DoCheckin_MegerStrategy_FolderDocumentCapp : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_FolderDocumentCapp(BritezaForm _frm) : base(_frm) { }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmCappDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            // The current revision comes from DocumentCappGetCurRev, keyed by id.
            return PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(_jobj.id);
        }


        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjCappDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // The folder-to-Capp relation plus the folder hierarchy.
            return new List<string> { "PdmFolderCappDocument", 
                "PdmFolderHierarchy" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Shares its class, revision lookup and rights with the document-hierarchy and folder-document
    /// strategies; only the relations differ.
    /// </summary>
    public class DoCheckin_MegerStrategy_PartDocument : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_PartDocument(BritezaForm _frm) : base(_frm) { }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentMgr.DocumentGetCurRev(_jobj.id);
        }


        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // The revision hierarchy, the part-document relation and the part-to-part link.
            return new List<string> { "PdmDocumentRevHierarchy", 
                "PdmPartDocument", 
                "PdmPartPartLink" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Matches the folder-drawing strategy in everything except its relation list.
    /// </summary>
    public class DoCheckin_MegerStrategy_PartDrawing : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_PartDrawing(BritezaForm _frm) : base(_frm) { }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDrawingRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDrawingMgr.DrawingGetCurRev(_jobj.id);
        }


        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDrawingHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // The part-drawing relation plus the part-to-part link, in parallel with the
            // folder-drawing pair.
            return new List<string> { "PdmPartDrawing", 
                "PdmPartPartLink" };
        }
    }
}
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Matches the folder Capp strategy in everything except its relation list.
    /// </summary>
    public class DoCheckin_MegerStrategy_PartDocumentCapp : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_PartDocumentCapp(BritezaForm _frm) : base(_frm) { }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmCappDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(_jobj.id);
        }


        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjCappDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // The part-to-Capp relation plus the part-to-part link.
            return new List<string> { "PdmPartCappDocument", 
                "PdmPartPartLink" };
        }
    }
}
