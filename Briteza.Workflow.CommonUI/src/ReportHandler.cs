/*
 * Runs a configured Excel report export for a BritezaGraph. ReportPrint checks that the graph has
 * data and loads the report, title and column configs by name. It may pass the graph through a
 * method found by reflection, and it stops if no graph comes back. SelectXlsFile then asks the
 * user for a target file and copies the template there, and ExcelReportHelper writes the data into
 * that copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;

namespace Briteza.Workflow.CommonUI
{
    class ReportHandler
        {
          
           /// <summary>
           /// Returns the path of the written file, or an empty string when the user cancels the
           /// save dialog; bad data or configuration throws.
           /// </summary>
           public string ReportPrint(BritezaGraph _jgraph,string _strCfg)
           {
               if (_jgraph == null || _jgraph.roots.Count == 0)
               {
                   throw new ITMException(emErrorCodeLevel.Normal, "需要导出的数据为空，请检查是否存在数据！");
               }
               if (_jgraph.roots[0].children.Count == 0)
               {
                   throw new ITMException(emErrorCodeLevel.Normal, "至少有一条数据才可以导出！");
               }
               
            string strOutputFile = "";

            BritezaObject jobjReportCfg;
            IList<BritezaObject> lstJobjTitle;
            IList<BritezaObject> lstJobjColumn;
            // All three configs come from the named report entry; a missing report config is
            // rejected next.
            SingleReportCfg.GetInstance().GetCfg(_strCfg, out jobjReportCfg, out lstJobjTitle, out lstJobjColumn);
            if (jobjReportCfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("未正确配置报表“{0}”，请检查“ReprotCfg.xml”", _strCfg));
            }
            string strAssemblyName = jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.AssemblyName);
            string strAssemblyClass = jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.AssemblyClass);
            string strAssemblyMethod = jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.AssemblyMethod);
            string strAssemblyParam = jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.AssemblyParam);
            BritezaGraph jgraphData = null;
            // If assembly, class or method is missing, the data is exported as given. Otherwise
            // the configured method must take either the graph, or the graph plus the configured
            // parameter string, and must return a BritezaGraph.
            if (string.IsNullOrEmpty(strAssemblyName) || string.IsNullOrEmpty(strAssemblyClass) || string.IsNullOrEmpty(strAssemblyMethod))
            {
                jgraphData = _jgraph;
            }
            else
            {


                // The method is looked up by name on the created object, and its parameter count
                // alone decides whether the configured parameter string is passed too.
                object objAssemblyCoClass = ReflectHelper.CreateCoClass(strAssemblyName, strAssemblyClass);
                System.Type typeFormHeler = objAssemblyCoClass.GetType();

                MethodInfo method = typeFormHeler.GetMethod(strAssemblyMethod);

                int nReturnParamLen=method.GetParameters().Length;

                if (nReturnParamLen == 1)
                {
                    object[] objParams = new object[] { _jgraph };
                    object objReturn = method.Invoke(objAssemblyCoClass, objParams);
                    jgraphData = objReturn as BritezaGraph;
                }
                else if (nReturnParamLen == 2)
                {
                    object[] objParams = new object[] { _jgraph,strAssemblyParam};
                    object objReturn = method.Invoke(objAssemblyCoClass, objParams);
                    jgraphData = objReturn as BritezaGraph;
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.Normal, string.Format("报表配置“{0}”中自定义方法配置异常，请检查“ReprotCfg.xml”", _strCfg));
                }
                
            }

            // A plug-in that returns null, or something other than a BritezaGraph, stops the
            // export here before any file is chosen.
            if (jgraphData == null)
            {
                throw new Exception(string.Format("配置脚本处理数据异常，请核实:\r\n{0}:{1}", strAssemblyClass, strAssemblyMethod));
            }

            strOutputFile = "";
            if (jobjReportCfg == null)
            {
                return "";
            }
            // The file is picked and the template copied only after any data processing has
            // succeeded.
            if (!ReportHandler.SelectXlsFile(jobjReportCfg, out strOutputFile))
            {
                return "";
            }
            // The processed graph is written, not the original one, so a plug-in can reshape or
            // filter rows.
            ExcelReportHelper.GraphExportExcel(jgraphData, strOutputFile, jobjReportCfg,lstJobjTitle, lstJobjColumn);
            return strOutputFile;
           }

           /// <summary>
           /// Returns false if the user cancels, and true after the template has been copied over
           /// the chosen path; a null config, missing template name, missing template file or
           /// failed copy throws.
           /// </summary>
           public static bool SelectXlsFile(BritezaObject _jobjReportCfg, out string _strXlsFile) 
           {
               _strXlsFile = string.Empty;
               string strTemplate = string.Empty;
               if (_jobjReportCfg != null)
               {
                   string strTemplateName = _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.templatename);
                   string strDisplayName = _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.DisplayName);
                   if (string.IsNullOrEmpty(strTemplateName))
                   {
                       throw new ITMException(emErrorCodeLevel.Normal, "配置文件中未设置模板文件，请检查“ReportCfg.Xml”！");
                   }
                   // The template is looked up under the application's template folder by its
                   // configured file name.
                   strTemplate = SinglePathMgr.GetInstance().GetTemplatePath_App() + "\\" + strTemplateName;

                   if (!File.Exists(strTemplate))
                   {
                       throw new ITMException(emErrorCodeLevel.Normal, string.Format("模板文件【{0}】不存在！", strTemplate));
                   }
                   // The suggested name is template name, login user name and today's date joined
                   // by underscores, keeping the template extension: "Sales.xlsx" gives
                   // "Sales_<user>_yyyy-MM-dd.xlsx".
                   _strXlsFile = string.Format("{0}_{1}_{2}{3}",
                       Path.GetFileNameWithoutExtension(strTemplateName),
                       BritezaBaseLoginInfo.m_objLoginUser.GetPropVal(emEntyUser.name),
                       DateTime.Now.ToString("yyyy-MM-dd"),
                       Path.GetExtension(strTemplateName)
                       );
                   // The filter allows only the template's extension, for example
                   // "Excel文件(*.xlsx)|*.xlsx".
                   string strExtition = "Excel文件(*";
                   strExtition += Path.GetExtension(_strXlsFile);
                   strExtition += ")|*";
                   strExtition += Path.GetExtension(_strXlsFile);

                   SaveFileDialog dlg = new SaveFileDialog();
                   dlg.FileName = _strXlsFile;
                   dlg.Filter = strExtition;
                   if (dlg.ShowDialog() != DialogResult.OK)
                   {
                       return false;
                   }
                  
                   _strXlsFile = dlg.FileName;
                   try
                   {
                       // The template is copied over the chosen file, overwriting it, so the
                       // export writes into a fresh copy of the template; a copy error is reported
                       // as the file being in use.
                       File.Copy(strTemplate, _strXlsFile, true);
                   }
                   catch (Exception)
                   {
                       throw new ITMException(emErrorCodeLevel.Normal, string.Format("文件【{0}】可能被占用，无法覆盖！", _strXlsFile));
                   }
               }
               else
               {
                   throw new ITMException(emErrorCodeLevel.Normal, "配置文件有误，请检查“ReportCfg.Xml”！");
               }
               return true;
           }
        }
   
}
