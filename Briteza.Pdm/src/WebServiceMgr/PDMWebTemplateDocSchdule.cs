/*
 * Read-only client for the template document schedule service. Each method asks
 * PdmWebDRHelper.Graph for one named operation and returns an empty graph instead of null, so
 * progress pages can walk the result directly. Templates from the first call are matched against
 * the folders and documents from the other two.
 */
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 项目文档进度（服务 PDMWebTemplateDocSchdule）：文件夹模板中计入进度的文件、项目的文件夹、文件夹下的文档。
    /// 进度页（FormObjectUISchedule_Part、FormObjectUIProductShedule_ProductClassification）把项目中由模板建立的文件夹
    /// （fromTemplateName 为模板名）下的文档与模板逐级按名称配对。每个方法是一次同名的服务器调用，返回的图已设好父节点。
    /// </summary>
    public static class PDMWebTemplateDocSchdule
    {
        /// <summary>
        /// Service name passed to each Graph call below.
        /// </summary>
        const string SERVICE = "PDMWebTemplateDocSchdule";

        /// <summary>各文件夹模板：每个模板一个根（name 为模板名），其下为模板的文件夹（PdmFolder）与计入进度的文件（类为文档版本类，name 为文件名）</summary>
        public static BritezaGraph TemplateDocSchduleGet()
        {
            // Takes no arguments, so every template comes back in one graph.
            return PdmWebDRHelper.Graph(SERVICE, "TemplateDocSchduleGet") ?? new BritezaGraph();
        }

        /// <summary>项目的文件夹树：根为对象（产品、零件或文件夹），其下为它的文件夹，逐级含子文件夹</summary>
        public static BritezaGraph TemplateDocSchduleFolderGet(BritezaObject _obj)
        {
            // Pass the project object, a product, part or folder; its folders come back as the
            // tree under it.
            return PdmWebDRHelper.Graph(SERVICE, "TemplateDocSchduleFolderGet", _obj) ?? new BritezaGraph();
        }

        /// <summary>文件夹的内容：根为文件夹，其下为各类文档（当前版本）与子文件夹，子文件夹逐级同样展开</summary>
        public static BritezaGraph TemplateDocSchduleFolderDocGet(BritezaObject _objFolder)
        {
            // Takes a folder from TemplateDocSchduleFolderGet; the whole subtree comes back in one
            // call.
            return PdmWebDRHelper.Graph(SERVICE, "TemplateDocSchduleFolderDocGet", _objFolder) ?? new BritezaGraph();
        }
    }
}
