/*
 * Validates objects against configured property rules and computes custom revision and iteration
 * numbers. The public helpers loop over the objects, fetch each object's rules from
 * SingleImportValidateCfg and hand them to a new PdmValidatePropMgr. The three entry points differ
 * only in which rules they add: all rules, only forced ones, or only unforced ones.
 * PdmValidatePropCustomRevItr is one such rule. For a new object it derives the custom numbers
 * from the system iteration. For an existing object it either advances the numbers by lifecycle
 * state or accepts a user-set value and writes it to the current iteration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.Configuration;
using Briteza.Base.Object;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.Assistant
{
    public class PdmUploadValidateHelper
    {
        /// <summary>
        /// Checks every object even after a failure so that all messages are collected. Messages
        /// are appended with no separator, and an empty list yields true with an empty message.
        /// </summary>
        public static bool ValidateProp(IList<BritezaObject> _lstJobj, out string _strMsg)
        {
            _strMsg = "";
            bool result = true;
            foreach (BritezaObject jobj in _lstJobj)
            {
                string strMsg;
                if (!_ValidateProp(jobj,out strMsg))
                {
                    _strMsg += strMsg;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Same aggregation as ValidateProp, but each object is checked only against the rules that
        /// AddValidatersOnlyForce selects.
        /// </summary>
        public static bool ValidatePropOnlyForce(IList<BritezaObject> _lstJobj, out string _strMsg)
        {
            _strMsg = "";
            bool result = true;
            foreach (BritezaObject jobj in _lstJobj)
            {
                string strMsg;
                if (!_ValidatePropOnlyForce(jobj, out strMsg))
                {
                    _strMsg += strMsg;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Same aggregation, using only the rules that AddValidatersWithoutForce selects.
        /// </summary>
        public static bool ValidatePropWithoutForce(IList<BritezaObject> _lstJobj, out string _strMsg)
        {
            _strMsg = "";
            bool result = true;
            foreach (BritezaObject jobj in _lstJobj)
            {
                string strMsg;
                if (!_ValidatePropWithoutForce(jobj, out strMsg))
                {
                    _strMsg += strMsg;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// An object with no configured rules (null or empty) passes. Otherwise a fresh manager for
        /// that object runs all its rules and supplies the message.
        /// </summary>
        private static bool _ValidateProp(BritezaObject _jobj, out string _strMsg)
        {
            _strMsg = "";
            IList<BritezaObject> lstValidateCfg = SingleImportValidateCfg.GetInstance().GetValidateRuler(_jobj);
            if (lstValidateCfg == null || lstValidateCfg.Count == 0)
            {
                return true;
            }
            else
            {
                PdmValidatePropMgr validateMgr = new PdmValidatePropMgr(_jobj);
                validateMgr.AddValidaters(lstValidateCfg);
                return validateMgr.ValidateExecute(out _strMsg);
            }
        }

        /// <summary>
        /// 校验仅强制校验的属性
        /// 属性规则值 NeedForceValidate 为真的
        /// </summary>
        /// <param name="_jobj"></param>
        /// <param name="_strMsg"></param>
        /// <returns></returns>
        private static bool _ValidatePropOnlyForce(BritezaObject _jobj, out string _strMsg)
        {
            _strMsg = "";
            IList<BritezaObject> lstValidateCfg = SingleImportValidateCfg.GetInstance().GetValidateRuler(_jobj);
            if (lstValidateCfg == null || lstValidateCfg.Count == 0)
            {
                return true;
            }
            else
            {
                PdmValidatePropMgr validateMgr = new PdmValidatePropMgr(_jobj);
                validateMgr.AddValidatersOnlyForce(lstValidateCfg);
                return validateMgr.ValidateExecute(out _strMsg);
            }
        }

        /// <summary>
        /// Mirror of the forced-only check, with the rule set built by AddValidatersWithoutForce.
        /// </summary>
        private static bool _ValidatePropWithoutForce(BritezaObject _jobj, out string _strMsg)
        {
            _strMsg = "";
            IList<BritezaObject> lstValidateCfg = SingleImportValidateCfg.GetInstance().GetValidateRuler(_jobj);
            if (lstValidateCfg == null || lstValidateCfg.Count == 0)
            {
                return true;
            }
            else
            {
                PdmValidatePropMgr validateMgr = new PdmValidatePropMgr(_jobj);
                validateMgr.AddValidatersWithoutForce(lstValidateCfg);
                return validateMgr.ValidateExecute(out _strMsg);
            }
        }
    }

    /// <summary>
    /// 自定义规则：自定义版本号及次号
    /// ValidateType=6
    /// </summary>
    class PdmValidatePropCustomRevItr : PdmBaseValidateProp
    {
        internal PdmValidatePropCustomRevItr(BritezaObject _jobjCfg)
            :base(_jobjCfg)
        {
        }

        /// <summary>
        /// Returns true in every path except when a user-set custom iteration fails the _Validate
        /// checks. Configuration problems, a disallowed edit and missing data throw instead. The
        /// target is modified in place, so callers see the computed properties on the same object.
        /// </summary>
        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            CustomRevItrCfg revItrCfg = SingletonBase<SingleCustomRevItrCfg>.Instance.CustomCfg;
            if (revItrCfg == null)
            {
                // Both the configuration object and its customRev, customItr and deltaProp fields
                // are required; if any is missing, the whole validation stops with an exception.
                throw new ITMException(emErrorCodeLevel.ERROR, "未配置自定义版本号规则，配置路径见：[..\\Server\\Cfg\\PDM\\Custom\\CustomRevItrCfg.json]");
            }
            if (string.IsNullOrEmpty(revItrCfg.customItr) || string.IsNullOrEmpty(revItrCfg.customRev)
                || string.IsNullOrEmpty(revItrCfg.deltaProp))
            {
                throw new ITMException(emErrorCodeLevel.ERROR, "自定义版本号规则配置异常，未配置字段[customRev],[customItr],[deltaProp]，配置路径见：[..\\Server\\Cfg\\PDM\\Custom\\CustomRevItrCfg.json]");
            }
            // A nonzero id marks an existing object, so its stored copy is loaded to compare with
            // the incoming custom iteration; persMgr is reused later for the batch update.
            if (_jobjTar.id != 0)//更新操作
            {
                WebPersistenceMgr persMgr = new WebPersistenceMgr(null);
                BritezaObject jobjNew = persMgr.Load<BritezaObject>(new BritezaObject(_jobjTar.id, _jobjTar.type));
                string newCustomItr = _jobjTar.GetPropVal(revItrCfg.customItr);
                // An unchanged custom iteration, compared ignoring case, needs no recalculation.
                if (jobjNew.GetPropVal(revItrCfg.customItr).Equals(newCustomItr, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // An empty custom iteration means the numbers are derived from the stored system
                // values according to *CustomLifeState. State 1 advances the iteration within the
                // revision, state 2 starts a new revision, and any other state leaves the object
                // untouched.
                if (string.IsNullOrEmpty(newCustomItr))
                {
                    string oldItr = jobjNew.GetPropVal("ItrNo");
                    string oldRev = jobjNew.GetPropVal("RevNo");
                    string oldDelta = jobjNew.GetPropVal(revItrCfg.deltaProp);
                    if (_jobjTar.GetIntPropVal("*CustomLifeState") == 1)//次版
                    {
                        oldItr = _AddItr(oldItr,oldRev);
                    }
                    else if (_jobjTar.GetIntPropVal("*CustomLifeState") == 2)//正版
                    {
                        oldItr = _AddRev(oldRev, revItrCfg.startItr);
                        // Starting a new revision resets the part after the last underscore of the
                        // delta to 0, so "X_Y_3" becomes "X_Y_0"; a delta without an underscore is
                        // kept as it is.
                        if (oldDelta.Contains('_'))
                        {
                            oldDelta = oldDelta.Substring(0, oldDelta.LastIndexOf('_')) + "_0";
                        }
                    }
                    else
                    {
                        return true;
                    }
                    string newRev;
                    string newItr;
                    string deltaString;
                    // Turns the adjusted system iteration and the delta into the custom revision,
                    // the custom iteration and a new delta, and all three are written back to the
                    // target.
                    CommonFunction.ReCalculateDeltaRev(oldItr, oldDelta, revItrCfg.startRev, revItrCfg.startItr,
                        revItrCfg.mapRev, revItrCfg.extendRevFlag, true, out newRev, out newItr, out deltaString);
                    _jobjTar.SetPropVal(revItrCfg.customRev, newRev);
                    _jobjTar.SetPropVal(revItrCfg.customItr, newItr);
                    _jobjTar.SetPropVal(revItrCfg.deltaProp, deltaString);
                }
                else//更新载体版次号
                {
                    // A user-entered custom iteration is accepted only when the PDM parameter
                    // AllowModifyStartRevItr is exactly "1".
                    if (!SysSystemParameterHelper.GetAppStringParameter(
                        "PDM", "AllowModifyStartRevItr").Equals("1"))
                    {
                        throw new ITMException(emErrorCodeLevel.ERROR,"全局参数配置为：不允许修改自定义版本号");
                    }
                    BritezaObject itrNew;
                    // _Validate also returns the single current iteration that receives the new
                    // values below.
                    bool isValid=_Validate(_jobjTar, out itrNew);
                    if (!isValid)
                    {
                        return false;
                    }
                    BritezaObject itrOld = new BritezaObject(_jobjTar.id, _jobjTar.type);
                    itrOld = new WebPersistenceMgr(null).Load<BritezaObject>(itrOld);
                    string itrSys = itrOld.GetPropVal("ItrNo");
                    string newdeltaString = "";
                    // The delta is computed from the user's custom iteration and the stored system
                    // iteration. CalculateDeltaRevNo also fills newdeltaString, which is saved as
                    // the custom revision.
                    if (!string.IsNullOrEmpty(newCustomItr))
                    {
                        //更新delta
                        string deltaString1 = CommonFunction.CalculateDeltaRevNo(newCustomItr, itrSys, revItrCfg.mapRev,
                            revItrCfg.extendRevFlag, ref newdeltaString);
                        _jobjTar.SetPropVal(revItrCfg.deltaProp, deltaString1);
                        _jobjTar.SetPropVal(revItrCfg.customRev, newdeltaString);
                    }
                    try
                    {
                        if (itrNew == null)
                        {
                            throw new ITMException(emErrorCodeLevel.BASE_ERROR_RUN_INFO, "数据异常，请联系开发人员！");
                        }
                        else
                        {
                            // The copy of the current iteration is emptied with DelAllProp and
                            // given only the two custom values, then saved as a direct
                            // refresh-update through BatchDo.
                            BritezaGraph updateMaster = new BritezaGraph();
                            BritezaGraphNode masterNode = new BritezaGraphNode();
                            masterNode.entity = new BritezaObject(itrNew);
                            masterNode.entity.DelAllProp();
                            masterNode.entity.SetPropVal(revItrCfg.customItr, newCustomItr);
                            masterNode.entity.SetPropVal(revItrCfg.customRev, newdeltaString);
                            masterNode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                            updateMaster.roots.Add(masterNode);
                            persMgr.BatchDo(null, updateMaster, true);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            else
            {
                // A new object derives its custom numbers from its system iteration, using "A.1"
                // when none has been generated yet.
                string sysItr = _jobjTar.GetPropVal("ItrNo");
                if (string.IsNullOrEmpty(sysItr))
                {
                    sysItr = "A.1";//载体的次版号尚未生成
                }
                string customRev;
                string customItr;
                CommonFunction.CalculateCustemRevItr(sysItr, revItrCfg.startRev, revItrCfg.startItr, 
                    revItrCfg.mapRev, revItrCfg.extendRevFlag,out customRev, out customItr);
                _jobjTar.SetPropVal(revItrCfg.customRev, customRev);
                _jobjTar.SetPropVal(revItrCfg.customItr, customItr);
            }

            return true;
        }

        /// <summary>
        /// Accepts the four supported revision types only when the object has no previous revision,
        /// no following revision and at most one iteration, and returns that iteration as the
        /// current one; any other type throws.
        /// </summary>
        private bool _Validate(BritezaObject _jobjTar, out BritezaObject _curItr)
        {
            _curItr = null;//当前有效载体
            IList<BritezaGraphNode> lstPrev = null;
            IList<BritezaGraphNode> lstPost = null;
            IList<BritezaGraphNode> lstAllItr = null;
            if (_jobjTar.type.Equals("PdmDocumentRev", StringComparison.OrdinalIgnoreCase))
            {
                lstPrev = PdmWebDRDocumentMgr.DocumentGetPrevRev(_jobjTar.id);
                if (lstPrev != null && lstPrev.Count > 0)
                {
                    return false;
                }
                lstPost = PdmWebDRDocumentMgr.DocumentGetPostRev(_jobjTar.id);
                if (lstPost != null && lstPost.Count > 0)
                {
                    return false;
                }
                lstAllItr = PdmWebDRDocumentMgr.DocumentGetAllItr(_jobjTar.id);
                if (lstAllItr != null && lstAllItr.Count > 1)
                {
                    return false;
                }
                _curItr = lstAllItr[0].entity;
                return true;
            }
            else if (_jobjTar.type.Equals("PdmDrawingRev", StringComparison.OrdinalIgnoreCase))
            {
                lstPrev = PdmWebDRDrawingMgr.DrawingGetPrevRev(_jobjTar.id);
                if (lstPrev != null && lstPrev.Count > 0)
                {
                    return false;
                }
                lstPost = PdmWebDRDrawingMgr.DrawingGetPostRev(_jobjTar.id);
                if (lstPost != null && lstPost.Count > 0)
                {
                    return false;
                }
                lstAllItr = PdmWebDRDrawingMgr.DrawingGetAllItr(_jobjTar.id);
                if (lstAllItr != null && lstAllItr.Count > 1)
                {
                    return false;
                }
                _curItr = lstAllItr[0].entity;
                return true;
            }
            else if (_jobjTar.type.Equals("PdmCappDocumentRev", StringComparison.OrdinalIgnoreCase))
            {
                lstPrev = PdmWebDRDocumentCappMgr.DocumentCappGetPrevRev(_jobjTar.id);
                if (lstPrev != null && lstPrev.Count > 0)
                {
                    return false;
                }
                lstPost = PdmWebDRDocumentCappMgr.DocumentCappGetPostRev(_jobjTar.id);
                if (lstPost != null && lstPost.Count > 0)
                {
                    return false;
                }
                lstAllItr = PdmWebDRDocumentCappMgr.DocumentCappGetAllItr(_jobjTar.id);
                if (lstAllItr != null && lstAllItr.Count > 1)
                {
                    return false;
                }
                _curItr = lstAllItr[0].entity;
                return true;
            }
            else if (_jobjTar.type.Equals("Pdm3DDocumentRev", StringComparison.OrdinalIgnoreCase))
            {
                lstPrev = PdmWebDRDocument3DMgr.Document3DGetPrevRev(_jobjTar.id);
                if (lstPrev != null && lstPrev.Count > 0)
                {
                    return false;
                }
                lstPost = PdmWebDRDocument3DMgr.Document3DGetPostRev(_jobjTar.id);
                if (lstPost != null && lstPost.Count > 0)
                {
                    return false;
                }
                lstAllItr = PdmWebDRDocument3DMgr.Document3DGetAllItr(_jobjTar.id);
                if (lstAllItr != null && lstAllItr.Count > 1)
                {
                    return false;
                }
                _curItr = lstAllItr[0].entity;
                return true;
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.BASE_ERROR_RUN_INFO, "不是支持的文档类型，请检查服务端配置[..\\Server\\Cfg\\PDM\\Import\\ImportValidate.xml]！");
            }
        }

        /// <summary>
        /// Reads the number after the last dot of the system iteration and adds one under the given
        /// revision, so "B.3" with revision "B" gives "B.4". With no dot the whole string is
        /// parsed, and a non-numeric tail throws.
        /// </summary>
        private string _AddItr(string _sysItr, string _sysRev)
        {
            int index = _sysItr.LastIndexOf('.');
            int num = 0;
            if (!int.TryParse(_sysItr.Substring(index + 1, _sysItr.Length - index - 1), out num))
            {
                throw new ITMException(emErrorCodeLevel.BASE_ERROR_RUN_INFO, "系统版次号异常:" + _sysItr + "！");
            }
            return string.Format("{0}.{1}", _sysRev, (num + 1));
        }

        /// <summary>
        /// Advances the revision by one through CommonFunction's column-number conversions and
        /// returns it as "revision.startItr", using the configured start iteration.
        /// </summary>
        private string _AddRev(string _sysRev,int _nStartItr)
        {
            string newRev = CommonFunction.NumToExcelCol(CommonFunction.ExcelColToNum(_sysRev) + 1);
            return string.Format("{0}.{1}", newRev, _nStartItr);
        }
    }
}
