/*
 * Checks in the selected checked-out 3D document revisions under a folder or part parent.
 * DoCheckIn first shows a confirmation dialog. It then maps each checked-out file's normalized
 * local path to its revision object and runs the selected documents through a queue of
 * IStepDoUpload steps, each taking and returning the working graph. Afterwards it sorts the
 * resulting revisions by whether their content changed, reloads their lifestate from the server,
 * and hands them to the check-in, revision check-in or cancel-checkout delegates fixed at
 * construction. The final graph is saved in one batch call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.CommonUI;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.DataHandler;
using Newtonsoft.Json;
using Briteza.Pdm.Assistant.Document3ds;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Assistant;
using Infragistics.Win;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Holds the form and the callbacks for one check-in operation; which constructor is used
    /// decides whether the iteration or the revision check-in delegate is called later.
    /// </summary>
    public class DoCheckinMgr
    {
        /// <summary>
        /// Owning form, passed on to every pipeline step queued in DoCheckIn.
        /// </summary>
        BritezaForm m_frm;
        /// <summary>
        /// 校验
        /// </summary>
        Delegate_ValidateChickin m_validateChickin;
        /// <summary>
        /// Set only by the first constructor and called only when m_bItrIn is true, for revisions
        /// whose reloaded lifestate is 1.
        /// </summary>
        Delegate_Document3DCheckin_Design m_document3DCheckin_Design;
        /// <summary>
        /// Set only by the second constructor and called only when m_bItrIn is false, for revisions
        /// whose reloaded lifestate is 3.
        /// </summary>
        Delegate_Document3DCheckinRev_Design m_document3DCheckinRev_Design;
        /// <summary>
        /// Called in either mode for revisions whose file content turned out unchanged.
        /// </summary>
        Delegate_Document3DCancelCheckout m_document3DCancelCheckout;
        /// <summary>
        /// Chooses between the two check-in delegates: true after the first constructor, false
        /// after the second; the delegate of the other mode stays null, so flag and constructor
        /// must agree.
        /// </summary>
        bool m_bItrIn;

        #region ctor
        /// <summary>
        /// Iteration mode: m_bItrIn becomes true, so changed revisions go through
        /// _document3DCheckin_Design.
        /// </summary>
        public DoCheckinMgr( BritezaForm _frm, Delegate_ValidateChickin _validateChickin, Delegate_Document3DCheckin_Design _document3DCheckin_Design
            , Delegate_Document3DCancelCheckout _document3DCancelCheckout_Design, bool _bItrIn )
        {
            m_frm = _frm;
            m_validateChickin = _validateChickin;
            m_document3DCheckin_Design = _document3DCheckin_Design;
            m_document3DCancelCheckout = _document3DCancelCheckout_Design;
            m_bItrIn = true;
        }

        /// <summary>
        /// Revision mode: m_bItrIn becomes false, so changed revisions go through
        /// _document3DCheckinRev_Design.
        /// </summary>
        public DoCheckinMgr( BritezaForm _frm, Delegate_ValidateChickin _validateChickin, Delegate_Document3DCheckinRev_Design _document3DCheckinRev_Design
            , Delegate_Document3DCancelCheckout _document3DCancelCheckout_Design )
        {
            m_frm = _frm;
            m_validateChickin = _validateChickin;
            m_document3DCheckinRev_Design = _document3DCheckinRev_Design;
            m_document3DCancelCheckout = _document3DCancelCheckout_Design;
            m_bItrIn = false;
        }
        #endregion
        /// <summary>
        /// Returns false only when the user does not confirm the dialog; otherwise it runs to the
        /// end and returns true, and failures surface as exceptions, e.g. a missing checkout file
        /// or a parent type other than PdmFolder or PlmPart.
        /// </summary>
        public bool DoCheckIn( BritezaObject _jobjParent, IList<BritezaGraphNode> _lstSelRowData, string _strUploadCfgName = "" )
        {
            // Ids of the rows the user selected; only these documents are added to the upload
            // tree, while every document in the dialog still gets a path entry below.
            HashSet<long> hsIds = new HashSet<long>( _lstSelRowData.Select( o => o.entity.id ) );

            //确定提交
            var frmCtlToolStripmi = new FormCheckIn3DDocumentRev( new BritezaGraphNode{ entity = _jobjParent }, _lstSelRowData, m_validateChickin );
            // Nothing has been changed when the dialog is cancelled, so returning false here
            // leaves no partial state behind.
            if( frmCtlToolStripmi.ShowDialog() != DialogResult.Yes ) return false;
            //处理图档和相关文件
            #region
            var bReExtract = frmCtlToolStripmi.ReExtract;
            // When set, the MD5 comparison below is skipped and all revisions are handled on the
            // same-update path.
            var bIsSameUpdate = frmCtlToolStripmi.IsSameUpdate;

            BritezaGraph jgraphInput = new BritezaGraph();
            // The input graph has one root built from the parent object; selected documents become
            // its direct children.
            jgraphInput.roots.Add( new BritezaGraphNode{ entity = new BritezaObject( _jobjParent ) } );

            //构建一棵工程图文件树(md5-->rev)
            Dictionary<string, BritezaObject> dicFile2Rev = new Dictionary<string, BritezaObject>( StringComparer.OrdinalIgnoreCase );

            // LstDocCheckin comes from the dialog and may hold documents beyond the selection;
            // they still need a path-to-revision entry so they can be matched after the pipeline.
            foreach( var this_GraphNode in frmCtlToolStripmi.LstDocCheckin )
            {
                BritezaGraphNode cloned_GraphNode = new BritezaGraphNode( this_GraphNode );
                //找到被修改的文件名(获取带修改文件名，回写到左侧树结点对象)
                var modifyFile = PdmWebDRDocument3DLifeStateMgr.Document3DGetCheckoutPathFile( cloned_GraphNode.entity );
                // A missing checkout file stops the whole check-in with a warning, unless the
                // SYS/CUSTOM_MODEL system parameter holds one particular value.
                if( !File.Exists( modifyFile ) && !SysSystemParameterHelper.GetAppStringParameter( "SYS", "CUSTOM_MODEL" ).Equals( "示例客户" ) )
                {
                    throw new ITMException( emErrorCodeLevel.WARNING,
                        string.Format( "出库文件丢失或未下载修改!请取消出库或继续编辑重新下载!文档对象:[{0}],路径:{1}",
                        cloned_GraphNode.entity.GetKeyString(), modifyFile ) );
                }
                //归一化路径
                modifyFile = Path.GetFullPath( modifyFile );

                //对于需要上传的树，添加文件名临时属性
                if( hsIds.Contains( this_GraphNode.entity.id ) )
                {
                    //记录被修改的文件名
                    cloned_GraphNode.entity.SetPropVal( "FullPath", modifyFile );
                    //添加到输入树
                    jgraphInput.roots[0].AddChildNode( cloned_GraphNode );
                }

                // Keys are full paths compared ignoring case, so C:\A\x.prt and c:\a\X.PRT share
                // one entry; a later document with the same path replaces the earlier one.
                dicFile2Rev[modifyFile] = cloned_GraphNode.entity;
            }

            ///
            /// 构建handler pipeline
            /// 数据在其中流动，被加工。
            /// 客户端的功能模块需重写，然后添加到这条线上。
            /// 生产准团队提供标准的handler
            /// 
            Queue<IStepDoUpload> pipeline = new Queue<IStepDoUpload>();

            //模型抽取
            if( bReExtract == true )
            {
                // Round-tripping the anonymous object through JSON turns it into a Json.NET
                // object, which both extraction steps receive as their config.
                object oCfg = JsonConvert.DeserializeObject( JsonConvert.SerializeObject( new { aaa = true, bbb = true } ) );
                // Queued ahead of the upload step, so extraction and structure building act on the
                // graph before the upload step sees it.
                pipeline.Enqueue( new DoUpload_Prev_Integration( m_frm, _jobjParent.type, "Pdm3DDocumentRev", oCfg, new Dictionary<string, object>(), "", "" ) );
                pipeline.Enqueue( new DoUpload_Prev_AfterExtractBuildStructure( m_frm, _jobjParent.type, "Pdm3DDocumentRev", oCfg, new Dictionary<string, object>(), "", "" ) );
            }
            //重新上传文件
            pipeline.Enqueue( new DoUpload_Upload( "Pdm3DDocumentRev", m_frm ) );
            //先做图档和构型合并的处理
            if( _jobjParent.type.Equals( "PdmFolder", StringComparison.CurrentCultureIgnoreCase ) )
            {
                // The merge strategy is picked by parent type; the two strategies differ in the
                // folder or part relations they match.
                pipeline.Enqueue( new DoCheckin_MegerStrategy_FolderDocument3D( m_frm ) );
            }
            else if( _jobjParent.type.Equals( "PlmPart", StringComparison.CurrentCultureIgnoreCase ) )
            {
                pipeline.Enqueue( new DoCheckin_MegerStrategy_PartDocument3D( m_frm ) );
            }
            else
            {
                // Any other parent type fails here, after steps are queued but before any of them
                // has run.
                throw new ITMException( emErrorCodeLevel.DEFAULT, "不支持的父对象类型[" + _jobjParent.type + "]" );
            }
            //提交时，不用上传重新附件的处理。最后删除无关对象
            pipeline.Enqueue( new DoUpload_RemoveNotUploadDoc( "Pdm3DDocumentRev", m_frm ) );

            //handler pipline
            while( pipeline.Count > 0 )
            {
                // Each step gets the graph returned by the previous one, so queue order is
                // processing order and later steps never see the original graph.
                jgraphInput = pipeline.Dequeue().DoExecute( jgraphInput );
            }

            //收集被修改文档的rev文件
            var lstModifyRevs = jgraphInput.GetNodesByClass( "Pdm3DDocumentRev" ).Distinct();
            // Revisions whose MD5 differs from the repository go to the check-in delegates;
            // unchanged ones go to cancel-checkout.
            List<BritezaObject> lstResultNotSameUpdate = new List<BritezaObject>();
            List<BritezaObject> lstResultSameUpdate = new List<BritezaObject>();

            foreach( var jNode in lstModifyRevs )
            {
                // New objects (id 0 or less) keep the path already set on them; existing ones get
                // their path recomputed from the checkout relation so it matches the keys of
                // dicFile2Rev.
                var fullpath = jNode.entity.GetPropVal( "fullpath" );
                if( jNode.entity.id > 0 )
                {
                    // Yields an empty string when there is not exactly one checkout relation; such
                    // a revision then finds no entry below and is skipped.
                    fullpath = _GetCheckoutFilePath( jNode.entity );
                    jNode.entity.SetPropVal( "fullpath", fullpath );
                    jNode.entity.SetPropVal( "*fullpath*", fullpath );
                }

                if( dicFile2Rev.ContainsKey( fullpath ) )
                {
                    // Empty properties are dropped first so that no blank values are appended onto
                    // the dialog's revision.
                    jNode.entity.RemoveEmptyPropVal();

                    //修改入库的Rev代理[主要为了属性信息]
                    dicFile2Rev[fullpath].AppendProp( jNode.entity.properties );
                    if( !bIsSameUpdate )
                    {
                        // The repository revision's MD5 is read through this reference and
                        // compared with the MD5 the revision carries.
                        PdmDocumentRevRef docRef = new PdmDocumentRevRef( dicFile2Rev[fullpath], null, null );

                        //如果传入MD5为空，则取文档rev表MD5
                        if( string.IsNullOrEmpty( dicFile2Rev[fullpath].GetPropVal( "md5" ) ) )
                        {
                            // With no MD5 on the revision the repository MD5 is copied in and the
                            // file counts as unchanged, e.g. an empty md5 and a repository value
                            // abc123 leave md5 = abc123, filed under same-update.
                            dicFile2Rev[fullpath].SetPropVal( "md5", docRef.MD5 );
                            lstResultSameUpdate.Add( dicFile2Rev[fullpath] );
                        }
                        else
                        {
                            if( docRef.MD5.Equals( dicFile2Rev[fullpath].GetPropVal( "md5" ), StringComparison.CurrentCultureIgnoreCase ) )
                            {
                                //相同内容和文件名覆盖文件，也需要更新生命周期
                                lstResultSameUpdate.Add( dicFile2Rev[fullpath] );
                            }
                            else
                            {
                                // A differing MD5, compared ignoring case, means the content
                                // changed.
                                lstResultNotSameUpdate.Add( dicFile2Rev[fullpath] );
                            }
                        }
                    }
                }
            }

            // One query manager serves all lifestate reloads below.
            WebQueryMgr webQuery = new WebQueryMgr();

            if( bIsSameUpdate )
            {
                // In same-update mode the lists above stay empty, so every revision from the
                // dialog with a non-empty md5 is taken, selected or not.
                var lstSameUpdateOrAgainCheckIn = dicFile2Rev.Values.Distinct().Where( o => !String.IsNullOrEmpty( o.GetPropVal( "md5" ) ) ).ToList();
                if( lstSameUpdateOrAgainCheckIn.Count > 0 )
                {
                    // Lifestate is reloaded per id; ToDictionary throws on duplicate ids, and the
                    // lookup below throws if the server returns no row for an id.
                    var dicFileMd52LifeState = webQuery.MultiLoad( lstSameUpdateOrAgainCheckIn.Select( o => new BritezaObject( o.id, o.type ) ).ToList() ).ToDictionary( o => o.id, o => o.GetIntPropVal( "lifestate" ) );
                    foreach( var jobj in lstSameUpdateOrAgainCheckIn )
                    {
                        var id = jobj.id;
                        jobj.SetIntPropVal( "lifestate", dicFileMd52LifeState[id] );
                        // revno and itrno are removed so the delegates receive neither value from
                        // the client copy.
                        jobj.DelProp( "revno" );
                        jobj.DelProp( "itrno" );
                    }

                    if( m_bItrIn )
                    {
                        // Only lifestate 1 qualifies in iteration mode and only lifestate 3 in
                        // revision mode; revisions in other states are left out without notice.
                        lstSameUpdateOrAgainCheckIn = lstSameUpdateOrAgainCheckIn.Where( o => o.GetIntPropVal( "lifestate" ) == 1 ).ToList();
                        if( lstSameUpdateOrAgainCheckIn.Count > 0 )
                        {
                            //CheckIn注册
                            m_document3DCheckin_Design( lstSameUpdateOrAgainCheckIn, frmCtlToolStripmi.CheckInReason );
                        }
                    }
                    else
                    {
                        lstSameUpdateOrAgainCheckIn = lstSameUpdateOrAgainCheckIn.Where( o => o.GetIntPropVal( "lifestate" ) == 3 ).ToList();
                        if( lstSameUpdateOrAgainCheckIn.Count > 0 )
                        {
                            //CheckIn注册
                            m_document3DCheckinRev_Design( lstSameUpdateOrAgainCheckIn, frmCtlToolStripmi.CheckInReason );
                        }
                    }
                }
            }
            else
            {
                // Content changed: reload lifestate, then register a real check-in through the
                // mode's delegate.
                if( lstResultNotSameUpdate.Count > 0 )
                {
                    var dicFileMd52LifeState = webQuery.MultiLoad( lstResultNotSameUpdate.Distinct().Select( o => new BritezaObject( o.id, o.type ) ).ToList() ).ToDictionary( o => o.id, o => o.GetIntPropVal( "lifestate" ) );
                    foreach( var jobj in lstResultNotSameUpdate.Distinct() )
                    {
                        var id = jobj.id;
                        jobj.SetIntPropVal( "lifestate", dicFileMd52LifeState[id] );
                        jobj.DelProp( "revno" );
                        jobj.DelProp( "itrno" );
                    }
                    if( m_bItrIn )
                    {
                        var lstResult = lstResultNotSameUpdate.Distinct().Where( o => o.GetIntPropVal( "lifestate" ) == 1 ).ToList();
                        if( lstResult.Count > 0 )
                        {
                            //CheckIn注册
                            m_document3DCheckin_Design( lstResult, frmCtlToolStripmi.CheckInReason );
                        }
                    }
                    else
                    {
                        var lstResult = lstResultNotSameUpdate.Distinct().Where( o => o.GetIntPropVal( "lifestate" ) == 3 ).ToList();
                        if( lstResult.Count > 0 )
                        {
                            //CheckIn注册
                            m_document3DCheckinRev_Design( lstResult, frmCtlToolStripmi.CheckInReason );
                        }
                    }
                }
                // Content unchanged: same lifestate filter, but the checkout is cancelled instead,
                // and revno and itrno are kept.
                if( lstResultSameUpdate.Count > 0 )
                {
                    var dicFileMd52LifeState = webQuery.MultiLoad( lstResultSameUpdate.Distinct().Select( o => new BritezaObject( o.id, o.type ) ).ToList() ).ToDictionary( o => o.id, o => o.GetIntPropVal( "lifestate" ) );
                    foreach( var jobj in lstResultSameUpdate.Distinct() )
                    {
                        var id = jobj.id;
                        jobj.SetIntPropVal( "lifestate", dicFileMd52LifeState[id] );
                    }
                    if( m_bItrIn )
                    {
                        var lstResult = lstResultSameUpdate.Distinct().Where( o => o.GetIntPropVal( "lifestate" ) == 1 ).ToList();
                        if( lstResult.Count > 0 )
                        {
                            //CancelCheckout注册
                            m_document3DCancelCheckout( lstResult );
                        }
                    }
                    else
                    {
                        var lstResult = lstResultSameUpdate.Distinct().Where( o => o.GetIntPropVal( "lifestate" ) == 3 ).ToList();
                        if( lstResult.Count > 0 )
                        {
                            //CancelCheckout注册
                            m_document3DCancelCheckout( lstResult );
                        }
                    }
                }
            }
            #endregion
            //保存
            #region
            jgraphInput = new WebPersistenceMgr().BatchDo( null, jgraphInput, true );
            #endregion
            //finived...
            return true;
        }

        #region[privaet]
        /// <summary>
        /// Deletes each document's local file: non-3D files outright, 3D files only when their
        /// parent folder's name equals the document's key string or second key string, so a 3D file
        /// kept elsewhere is left alone.
        /// </summary>
        void _DeleteTempFile( IList<BritezaObject> _lstDocUpload )
        {
            foreach( var jobjDoc in _lstDocUpload )
            {
                var fullPath = jobjDoc.GetPropVal( "fullpath" );
                if( !PdmFileHelper.Is3DFile( fullPath ) )
                {
                    File.Delete( fullPath );
                }
                else
                {
                    if( !string.IsNullOrEmpty( fullPath ) )
                    {
                        string direcotryName = Path.GetDirectoryName( fullPath );
                        if( direcotryName.Split( new char[] { '\\' } ).Count() == 0 ) continue;

                        // Takes the last folder name of the path, e.g. directory C:\work\DOC001 of
                        // file C:\work\DOC001\a.prt gives DOC001.
                        string checkoutDir = direcotryName.Split( new char[] { '\\' } ).Last();
                        if( jobjDoc.GetKeyString().Equals( checkoutDir, StringComparison.CurrentCultureIgnoreCase )
                         || jobjDoc.GetKeyString2().Equals( checkoutDir, StringComparison.CurrentCultureIgnoreCase ) )
                        {
                            File.Delete( fullPath );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取出库后，带文件名
        /// </summary>
        /// <param name="_jobj"></param>
        /// <returns></returns>
        String _GetCheckoutFilePath( BritezaObject _jobj )
        {
            // Looks up the Pdm3DDocumentCheckedout relation of the revision; its path property
            // holds the checkout folder.
            WebQueryMgr webQueryMgr = new WebQueryMgr();
            IList<BritezaGraphNode> lst = webQueryMgr.QueryRelatedGraphNode( null, _jobj, "Pdm3DDocumentCheckedout", null, null, false );

            // Zero or several checkouts give an empty string, which DoCheckIn treats as no match;
            // otherwise the folder and the revision's name are joined and normalized the same way
            // as the keys built in DoCheckIn.
            if( lst == null || lst.Count != 1 )
            {
                return "";
            }
            //获取出库后的文件名
            return Path.GetFullPath( Path.Combine( lst[0].relation.GetPropVal( "path" ), _jobj.GetPropVal( "name" ) ) );
        }
        #endregion
    }
}
