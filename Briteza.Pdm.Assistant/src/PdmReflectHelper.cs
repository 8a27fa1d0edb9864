/*
 * Turns a context-menu click into a reflective call of a DoAction method on a class in
 * Briteza.Pdm.ContextMenu.dll, where the class is picked at run time by its short name. The
 * caller's parameters are packed into a fixed four-slot argument array, and the method's result is
 * cast back to the done-type enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    /*供主界面调用使用的反射处理方法
     * */
    public class PdmReflectHelper
    {
        //右键菜单（通过反射调用Jrj.Pdm.ContextMenu中的接口）
        public static emBritezaContextMenuItemDoneType ContextMenuClick(string _strClass, object[] _param)
        {
            //以下参数甚至都无需写成变量，只是为了编译代码时能有提示之用
            string strAssemblyPath = "Briteza.Pdm.ContextMenu.dll";

            // The class is looked up by its full name, so passing "Foo" resolves to
            // Briteza.Pdm.ContextMenu.Foo.
            string strClassFullName = String.Format("Briteza.Pdm.ContextMenu.{0}", _strClass);
            string strMethod = "DoAction";

            // The order of the four slots must match the DoAction signature: the packed parameter
            // list, two unused slots passed as null, and the click type.
            IList<Object> listParam = new List<Object>();
            // The whole array becomes one List<object> argument rather than being spread across
            // slots; a null _param throws here, before any reflection happens.
            listParam.Add(_param.ToList());
            listParam.Add(null);
            listParam.Add(null);
            listParam.Add(emBritezaContextMenuItemClickType.ContextMenu);

            // The return is unboxed straight to the enum, so a null result throws instead of
            // mapping to a default value.
            return (emBritezaContextMenuItemDoneType)Briteza.Base.DataHandler.ReflectHelper.InvokeAssemblyMethod(
                strAssemblyPath, strClassFullName, strMethod, listParam.ToArray());
        }
    }
}
