// Stand-in server (replaces the application server's factory configuration): the default object pages, property panels, file types, extraction rules, assemblies and config files.
namespace PdmServer
{
    /// <summary>出厂配置（未"保存到初始化"时初始化用它，空库种子也用它）</summary>
    public static class ConfigDefaults
    {
        const string BM = "Briteza.Pdm.BusinessModule.dll", CU = "Briteza.Pdm.CommonUI.dll";

        static BObj Obj(string type, params (string k, string v)[] props)
        {
            var o = new BObj(0, type);
            foreach (var (k, v) in props) o.Set(k, v);
            return o;
        }

        static BObj UI(string name, string desc, string inner, string asm, string cls) =>
            Obj("SysObjectUICfg", ("name", name), ("Description", desc), ("InnerName", inner), ("IsEnable", "1"), ("AssemblyName", asm), ("AssemblyClass", asm.Replace(".dll", ".") + cls), ("param", ""));

        /// <summary>对象界面：区域页（文档结构树）、属性页，产品结构树与文件夹结构树各节点类型的页</summary>
        public static List<BObj> ObjectUI()
        {
            var lst = new List<BObj>
            {
                UI("文档树", "文档树状显示窗口", "PDM_Area_DocTree", BM, "FormDocAreaTree"),
                UI("BOM", "BOM的树状结构", "PDM_Area_BOM", BM, "FormBomTree"),
                UI("历史版本", "历史版本", "PDM_ObjProp_文档", CU, "FormObjectDocHistory"),
                UI("历史发布版本", "历史发布版本", "PDM_ObjProp_文档", CU, "FormObjectDocRevHistory"),
                UI("关联流程", "文件所在流程", "PDM_ObjProp_文档", CU, "FormObjectDocFlow"),
            };
            (string name, string cls)[] docLists = { ("文档", "FormObjectUIDocList"), ("图纸", "FormObjectUIDrawingList"), ("工艺", "FormObjectUICappDocList"), ("3D", "FormObjectUI3DDocList") };
            foreach (string tree in new[] { "PrdTree", "FolderTree" })
            {
                string t = tree == "PrdTree" ? "产品结构树" : "文件夹结构树";
                foreach (var (name, cls) in docLists)
                    lst.Add(UI(name, t + "_文件夹_" + name, $"PDM_{tree}_Area_Folder", BM, cls));
                lst.Add(UI("文档树_层次", t + "_文件夹_文档层次", $"PDM_{tree}_Area_Folder", BM, "FormObjectUIDocTree_Folder"));
                foreach (string docKey in new[] { "Document", "Drawing", "CappDocument", "3DDocument" })
                {
                    lst.Add(UI("历史版本", t + "_文档_历史版本", $"PDM_{tree}_Prop_{docKey}", BM, "FormObjectUIHistory_DocAll"));
                    lst.Add(UI("借用件查看", t + "_文档_借用件查看", $"PDM_{tree}_Prop_{docKey}", BM, "FormObjectUIReference_DocAll"));
                }
                lst.Add(UI("文档结构", t + "_3D文档_文档结构", $"PDM_{tree}_Prop_3DDocument", BM, "FormObjectUI3DStructure_Document3D"));
                lst.Add(UI("模型图纸", t + "_3D文档_模型与图纸", $"PDM_{tree}_Prop_3DDocument", BM, "FormObjectUI3DModelDrawing_Document3D"));
                lst.Add(UI("项目进度", t + "_零件_项目进度", $"PDM_{tree}_Prop_Part", BM, "FormObjectUISchedule_Part"));
                lst.Add(UI("零件定位", t + "_零件_零件定位", $"PDM_{tree}_Prop_Part", BM, "FormObjectUIReference_Part"));
            }
            foreach (var (name, cls) in docLists)
            {
                lst.Add(UI(name, "产品结构树_产品文件夹_" + name, "PDM_PrdTree_Area_Folder_Type1", BM, cls));
                lst.Add(UI(name, "产品结构树_零件_" + name, "PDM_PrdTree_Area_Part", BM, cls));
            }
            lst.Add(UI("BOM版本", "产品结构树_产品_BOM版本", "PDM_PrdTree_Area_Product", BM, "FormObjectUISnapshot_Product"));
            lst.Add(UI("BOM对比", "产品结构树_产品_BOM对比", "PDM_PrdTree_Area_Product", BM, "FormObjectUIBOM_Product"));
            lst.Add(UI("项目进度", "产品结构树_产品大类_项目进度", "PDM_PrdTree_Area_ProductClassification", BM, "FormObjectUISchedule_ProductClassification"));
            lst.Add(UI("产品进度", "产品结构树_产品大类_产品进度", "PDM_PrdTree_Area_ProductClassification", BM, "FormObjectUIProductShedule_ProductClassification"));
            foreach (var (name, cls) in new[] { ("历史版本", "FormObjectUIHistory_DocAll"), ("借用件查看", "FormObjectUIReference_DocAll") })
                foreach (string docKey in new[] { "Document", "Drawing", "CappDocument", "3DDocument" })
                    lst.Add(UI(name, "产品结构树_文档_" + name, "PDM_PrdTree_Area_" + docKey, BM, cls));
            lst.Add(UI("子BOM", "产品结构树_零件_子BOM", "PDM_PrdTree_Area_Part", BM, "FormPartChildBom_Part"));
            return lst;
        }

        static BObj Prop(string name, string inner, string isReadOnly, string isEmpty, string cls, string prop, string wndType, string wndData) =>
            Obj("SysObjectPropCfg", ("name", name), ("Description", ""), ("InnerName", inner), ("IsEnable", "1"), ("IsReadOnly", isReadOnly), ("IsAllowEmpty", isEmpty),
                ("AssemblyName", ""), ("AssemblyClass", ""), ("AssemblyMethod", ""), ("AssemblyParam", ""), ("AssemblyDisName", ""),
                ("ClassName", cls), ("PropName", prop), ("WndType", wndType), ("WndMapData", wndData), ("GroupName", "基本信息"));

        /// <summary>对象属性面板（与 FormRemark._InitProp 相同的 22 项）</summary>
        public static List<BObj> ObjectProp() => new List<BObj>
        {
            Prop("名称", "Pdm_doc_default", "0", "0", "PdmDocumentRev", "name", "0", ""),
            Prop("文件代号", "Pdm_doc_default", "0", "0", "PdmDocumentRev", "drawno", "0", ""),
            Prop("生命周期状态", "Pdm_doc_default", "1", "0", "PdmDocumentRev", "LifeState", "0", "0:设计;1:出库;2:发布;3:作废;"),
            Prop("图纸编号", "Pdm_doc_default", "0", "0", "PdmDocumentRev", "identityno", "0", ""),
            Prop("零件图号", "Pdm_doc_default", "0", "0", "PdmDocumentRev", "itemno", "0", ""),
            Prop("零件名称", "Pdm_doc_default", "0", "0", "PdmDocumentRev", "itemname", "0", ""),
            Prop("创建人", "Pdm_doc_default", "1", "1", "PdmDocumentRev", "creator", "0", ""),
            Prop("创建时间", "Pdm_doc_default", "1", "1", "PdmDocumentRev", "creationdate", "0", ""),
            Prop("描述", "Pdm_doc_default", "0", "1", "PdmDocumentRev", "description", "9", ""),
            Prop("名称", "Pdm_folder_default", "0", "0", "PdmFolder", "name", "0", ""),
            Prop("创建人", "Pdm_folder_default", "1", "1", "PdmFolder", "creator", "0", ""),
            Prop("创建时间", "Pdm_folder_default", "1", "1", "PdmFolder", "creationdate", "0", ""),
            Prop("描述", "Pdm_folder_default", "0", "1", "PdmFolder", "description", "9", ""),
            Prop("名称", "Pdm_part_default", "0", "0", "PlmPart", "name", "0", ""),
            Prop("图号", "Pdm_part_default", "0", "0", "PlmPart", "IdentityNo", "0", ""),
            Prop("规格", "Pdm_part_default", "0", "1", "PlmPart", "Specification", "0", ""),
            Prop("描述", "Pdm_part_default", "0", "0", "PlmPart", "Description", "9", ""),
            Prop("零件类型", "Pdm_part_default", "0", "0", "PlmPart", "SourceType", "1", "A:外购件;B:自制件;C:标准件;D:外协件;"),
            Prop("创建人", "Pdm_part_default", "1", "1", "PlmPart", "creator", "0", ""),
            Prop("创建时间", "Pdm_part_default", "1", "1", "PlmPart", "creationdate", "0", ""),
            Prop("名称", "Pdm_snapshot_default", "0", "0", "SysSnapshot", "name", "0", ""),
            Prop("描述", "Pdm_snapshot_default", "0", "1", "SysSnapshot", "description", "9", ""),
        };

        static BObj FileType(string name, string type, string ext, string sign, string write, string extract) =>
            Obj("SysFileTypeCfg", ("Name", name), ("Type", type), ("FileExt", ext), ("IsSupportSignature", sign), ("IsSupportWrite", write), ("IsSupportExtract", extract));

        /// <summary>文件类型：扩展名带点、分号结尾；签名/反写/提取只对有集成程序且支持该操作的类型打开（UGHelper.Write 未实现，UG 不反写）</summary>
        public static List<BObj> FileTypes() => new List<BObj>
        {
            FileType("UG", "UG/NX模型与工程图", ".prt;", "True", "False", "True"),
            FileType("AutoCAD", "AutoCAD图纸", ".dwg;.dxf;", "False", "False", "False"),
            FileType("CAXA", "CAXA图纸", ".exb;", "False", "False", "False"),
            FileType("Creo", "Creo模型与工程图", ".asm;.drw;.frm;", "False", "False", "False"),
            FileType("SolidWorks", "SolidWorks模型与工程图", ".sldprt;.sldasm;.slddrw;", "False", "False", "False"),
            FileType("PDF", "PDF文档", ".pdf;", "False", "False", "False"),
            FileType("Word", "Word文档", ".doc;.docx;", "False", "False", "False"),
            FileType("Excel", "Excel表格", ".xls;.xlsx;", "False", "False", "False"),
            FileType("PowerPoint", "PowerPoint演示文稿", ".ppt;.pptx;", "False", "False", "False"),
            FileType("图片", "图片", ".jpg;.jpeg;.png;.bmp;.tif;.tiff;", "False", "False", "False"),
        };

        static BObj Extract(string loc, string prop, string link, string locType, string cls) =>
            Obj("SysFileExtractCfg", ("name", prop), ("ExtractLocation", loc), ("MatchProp", prop), ("DefaultVaule", ""), ("IsLinkProp", link),
                ("LocationType", locType), ("MatchClass", cls), ("BlankStrategy", "0"), ("ReplaceRule", ""));

        /// <summary>提取规则（按扩展名，FileTypeCfg_OBJID 由调用方按该扩展名的文件类型填）：exb、dwg 与 FormRemark 相同，prt 为 NX 标题栏与明细</summary>
        public static Dictionary<string, List<BObj>> ExtractRules() => new Dictionary<string, List<BObj>>(StringComparer.OrdinalIgnoreCase)
        {
            [".exb"] = new List<BObj>
            {
                Extract("图纸名称", "itemname", "0", "0", "文档"), Extract("图纸编号", "itemno", "0", "0", "文档"), Extract("图纸编号", "drawno", "0", "0", "文档"),
                Extract("图纸名称", "Name", "0", "0", "零部件"), Extract("图纸编号", "IdentityNo", "0", "0", "零部件"), Extract("图纸编号", "MaterialNo", "0", "0", "零部件"),
                Extract("代号", "IdentityNo", "0", "1", "零部件"), Extract("代号", "MaterialNo", "0", "1", "零部件"), Extract("名称", "Name", "0", "1", "零部件"),
                Extract("数量", "assemblyquantity", "1", "1", "PDM零件层次关系"), Extract("材料", "Material", "0", "1", "零部件"), Extract("单件", "Weight", "0", "1", "零部件"),
                Extract("材料名称", "Material", "0", "0", "零部件"), Extract("代号", "itemno", "0", "1", "文档"), Extract("代号", "drawno", "0", "1", "文档"),
                Extract("名称", "itemname", "0", "1", "文档"), Extract("备注", "Description", "0", "1", "零部件"),
            },
            [".dwg"] = new List<BObj>
            {
                Extract("HC_BTL_BLK;图样名称", "itemname", "0", "0", "文档"), Extract("HC_BTL_BLK;图样代号", "itemno", "0", "0", "文档"),
                Extract("HC_BTL_BLK;图样代号", "identityno", "0", "0", "文档"), Extract("HC_BTL_BLK;图样代号", "drawno", "0", "0", "文档"),
                Extract("mx;名称", "itemname", "0", "1", "文档"), Extract("mx;图号", "itemno", "0", "1", "文档"), Extract("mx;图号", "identityno", "0", "1", "文档"), Extract("mx;图号", "drawno", "0", "1", "文档"),
                Extract("PC_TITLE_BLOCK;图样代号", "itemno", "0", "0", "文档"), Extract("PC_TITLE_BLOCK;图样代号", "identityno", "0", "0", "文档"),
                Extract("PC_TITLE_BLOCK;图样代号", "drawno", "0", "0", "文档"), Extract("PC_TITLE_BLOCK;零件名称", "itemname", "0", "0", "文档"),
                Extract("HC_BTL_BLK;图样名称", "Name", "0", "0", "零部件"), Extract("HC_BTL_BLK;图样代号", "IdentityNo", "0", "0", "零部件"),
                Extract("HC_BTL_BLK;图样代号", "MaterialNo", "0", "0", "零部件"), Extract("HC_BTL_BLK;重量", "Weight", "0", "0", "零部件"),
                Extract("PC_TITLE_BLOCK;零件名称", "Name", "0", "0", "零部件"), Extract("PC_TITLE_BLOCK;图样代号", "MaterialNo", "0", "0", "零部件"),
                Extract("PC_TITLE_BLOCK;图样代号", "IdentityNo", "0", "0", "零部件"), Extract("PC_TITLE_BLOCK;重量\t", "Weight", "0", "0", "零部件"),
                Extract("mx;图号", "MaterialNo", "0", "1", "零部件"), Extract("mx;图号", "IdentityNo", "0", "1", "零部件"), Extract("mx;名称", "Name", "0", "1", "零部件"),
                Extract("mx;数量", "assemblyquantity", "1", "1", "PDM零件层次关系"), Extract("mx;材料", "Material", "0", "1", "零部件"), Extract("mx;单重", "Weight", "0", "1", "零部件"),
                Extract("PC_MXB_BLOCK;代号", "MaterialNo", "0", "1", "零部件"), Extract("PC_MXB_BLOCK;代号", "IdentityNo", "0", "1", "零部件"),
                Extract("PC_MXB_BLOCK;名称", "Name", "0", "1", "零部件"), Extract("PC_MXB_BLOCK;数量", "assemblyquantity", "1", "1", "PDM零件层次关系"),
                Extract("PC_MXB_BLOCK;单重", "Weight", "0", "1", "零部件"), Extract("PC_MXB_BLOCK;材料", "Material", "0", "1", "零部件"),
                Extract("PC_MXB_BLOCK;规格", "Specification", "0", "1", "零部件"), Extract("PC_MXB_BLOCK;名称", "itemname", "0", "1", "文档"),
                Extract("PC_MXB_BLOCK;代号", "itemno", "0", "1", "文档"), Extract("PC_MXB_BLOCK;代号", "identityno", "0", "1", "文档"), Extract("PC_MXB_BLOCK;代号", "drawno", "0", "1", "文档"),
            },
            [".prt"] = new List<BObj>
            {
                Extract("代号", "itemno", "0", "0", "文档"), Extract("代号", "drawno", "0", "0", "文档"), Extract("名称", "itemname", "0", "0", "文档"),
                Extract("代号", "IdentityNo", "0", "0", "零部件"), Extract("代号", "MaterialNo", "0", "0", "零部件"), Extract("名称", "Name", "0", "0", "零部件"),
                Extract("代号", "IdentityNo", "0", "1", "零部件"), Extract("名称", "Name", "0", "1", "零部件"), Extract("数量", "assemblyquantity", "1", "1", "PDM零件层次关系"),
            },
        };

        static BObj Asm(string name, string inner, string asm, string cls, string method, string asmType, string param = "") =>
            Obj("SysAssemblyConfig", ("name", name), ("InnerName", inner), ("AssemblyName", asm), ("AssemblyClass", cls), ("AssemblyMethod", method),
                ("AssemblyType", asmType), ("param", param), ("IsEnable", "1"), ("app", "PDM"));

        /// <summary>程序集：FormRemark._CreateAssembly 的 8 项，另有按扩展名处理 CAD 文件的集成程序（InnerName FileIntegration，param 为扩展名表）</summary>
        public static List<BObj> Assemblies() => new List<BObj>
        {
            Asm("启动流程窗口", "", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormStartTaskWithObject", "FormStartTaskWithObject_Load", "窗口"),
            Asm("流程关联文档", "", "Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.FormRelatedDocs", "FormRelatedDocs_Load", "窗口"),
            Asm("文档签名", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "SignatureDocument", "脚本"),
            Asm("发布文档", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "ReleaseDocument", "脚本"),
            Asm("取消发布文档", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "UnReleaseDocument", "脚本"),
            Asm("锁定文档", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "LockDocument", "脚本"),
            Asm("取消锁定文档", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "UnLockDocument", "脚本"),
            Asm("取消签名", "", "itmWorkFlow.dll", "itmWorkFlow.ScriptHelper", "CancelSignature", "脚本"),
            Asm("UG集成", "FileIntegration", "Briteza.Integration.UG10_x64.dll", "Briteza.Integration.UG10_x64.UGHelper", "", "集成", ".prt;"),
            // 流程报表窗口（FormFillWinformReport 按报表模板名 WfReport 取）：逐项填写的报表
            Asm("流程报表", "WfReport", "Briteza.Workflow.CommonUI.dll", "Briteza.Workflow.CommonUI.FormWfReport", "", "窗口"),
        };

        /// <summary>服务器配置文件（WebCommonMgr.ConfigGet 的路径 -> 内容）</summary>
        public static Dictionary<string, string> ConfigFiles() => new Dictionary<string, string>
        {
            ["PDM/Default/DocTreeCfg.json"] = "{\"nInitLevel\":2,\"nObjTabFormCacheNum\":20}",
            ["PDM/Default/FolderTreeCfg.json"] = "{\"initLevel\":2,\"sort\":[{\"type\":\"PdmFolder\",\"prop\":\"name\",\"asc\":true}]}",
            ["PDM/Default/ProductTreeCfg.json"] = "{\"initLevel\":2,\"expandLevel\":1,\"maxTreeNodeUICacheNum\":30,\"maxObjectAreaUICacheNum\":10,"
                + "\"sort\":[{\"type\":\"PdmPartPartLink\",\"prop\":\"indexno\",\"onRelation\":true,\"asc\":true},{\"type\":\"PdmProductPartLink\",\"prop\":\"indexno\",\"onRelation\":true,\"asc\":true},"
                + "{\"type\":\"PlmPart\",\"prop\":\"IdentityNo\",\"asc\":true},{\"type\":\"PlmProduct\",\"prop\":\"name\",\"asc\":true}]}",
            ["PDM/Default/FolderTemplate.xml"] = "<Root />",
            ["PDM/Import/ImportValidate.xml"] = "<ImportValidate>"
                + "<Class type=\"PdmDocumentRev\"><Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"名称不能为空\" ForceValidate=\"True\" /></Class>"
                + "<Class type=\"PdmDrawingRev\"><Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"名称不能为空\" ForceValidate=\"True\" /></Class>"
                + "<Class type=\"PdmCappDocumentRev\"><Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"名称不能为空\" ForceValidate=\"True\" /></Class>"
                + "<Class type=\"Pdm3DDocumentRev\"><Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"名称不能为空\" ForceValidate=\"True\" /></Class>"
                + "<Class type=\"PlmPart\"><Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"零件名称不能为空\" ForceValidate=\"True\" /></Class>"
                + "</ImportValidate>",
            ["PDM/Import/ImportExtendControl.xml"] = "<ImportExtendControl />",
            ["PDM/Default/Excel2GraphCfg.xml"] = "<Root>"
                + "<Cfg name=\"Excel2Graph\" mode=\"2\" beginrow=\"2\" relationtype=\"PlmPart,PlmPart:PdmPartPartLink;PlmPart,PdmDocumentRev:PdmPartDocument\">"
                + "<Item column=\"A\" isindexno=\"1\" innername=\"*indexcol\" />"
                + "<Item column=\"B\" innername=\"IdentityNo\" />"
                + "<Item column=\"C\" innername=\"name\" />"
                + "<Item column=\"D\" innername=\"count\" islink=\"1\" />"
                + "<Item column=\"E\" innername=\"*type\" columnname=\"零件,文档\" matchname=\"PlmPart,PdmDocumentRev\" istype=\"1\" />"
                + "</Cfg>"
                + "<Cfg name=\"Excel2PDM\" levelColumn=\"A\" beginrow=\"2\"><Item column=\"B\" innername=\"name\" /><Item column=\"C\" innername=\"description\" /></Cfg>"
                + "</Root>",
            ["PDM/Default/ConvertPdfCfg.json"] = "{\"extensions\":\".prt;\"}",
            ["PDM/Default/DocSourceTypeCfg.json"] = "{\"targetProp\":\"SourceType\",\"rules\":[{\"prop\":\"itemno\",\"pattern\":\"^(GB|JB|HG)\",\"value\":\"C\"}]}",
            ["PDM/Integration/DrsCfg.json"] = "{\"syncToolPathFile\":\"DRS\\\\DrsSyncTool.exe\",\"user\":\"\",\"psw\":\"\",\"staffNo\":\"\",\"serverIP\":\"\",\"serverIIS\":\"\",\"usePdmServerCfg\":true,"
                + "\"pdm\":{\"hideform\":false,\"bRoot\":false,\"bSelRoot\":true,\"productRoot\":\"\",\"folderRoot\":\"\",\"bRev\":false,\"bDrawing\":false,\"b3D\":false,\"bCapp\":false,\"extension\":\"\",\"bRelease\":false},"
                + "\"drs\":{\"hideform\":false}}",
            ["PDM/Integration/McsMatchCfg.xml"] = "<McsMatchCfg>"
                + "<Part><MatchRule name=\"默认\" /><Col innerName=\"name\" displayName=\"名称\" width=\"120\" /><Col innerName=\"IdentityNo\" displayName=\"图号\" width=\"120\" /></Part>"
                + "<Document><MatchRule name=\"默认\" /><Col innerName=\"name\" displayName=\"名称\" width=\"120\" /><Col innerName=\"itemno\" displayName=\"代号\" width=\"120\" /></Document>"
                + "</McsMatchCfg>",
            ["PDM/Integration/McsCodeTypeCfg.json"] = "{\"*\":{\"class\":\"PlmPart\",\"map\":[[\"name\",\"name\"],[\"Specification\",\"Specification\"],[\"material\",\"material\"]]}}",
            // 回收站：删除的文档记入回收站（RecycleBin），在 SQL 查询工具中查询 Pdm_RecycleBin 得到带还原、彻底删除、下载按钮的表格
            ["SYS/Default/SystemParameter.json"] = "{\"Sys\":{\"EnableRecycleObject\":\"PdmDocumentRev;PdmDrawingRev;PdmCappDocumentRev;Pdm3DDocumentRev\"}}",
            ["PDM/Default/RecycleExtend.xml"] = "<ExtendCfg><Recycle_Delete>"
                + "<Item type=\"PdmDocumentRev\" assemblyname=\"Briteza.Pdm.CommonUI.dll\" classname=\"Briteza.Pdm.CommonUI.RecycleObj_PdmDocumentRev\" />"
                + "<Item type=\"PdmDrawingRev\" assemblyname=\"Briteza.Pdm.CommonUI.dll\" classname=\"Briteza.Pdm.CommonUI.RecycleObj_PdmDrawingRev\" />"
                + "<Item type=\"PdmCappDocumentRev\" assemblyname=\"Briteza.Pdm.CommonUI.dll\" classname=\"Briteza.Pdm.CommonUI.RecycleObj_PdmCappDocumentRev\" />"
                + "<Item type=\"Pdm3DDocumentRev\" assemblyname=\"Briteza.Pdm.CommonUI.dll\" classname=\"Briteza.Pdm.CommonUI.RecycleObj_Pdm3DDocumentRev\" />"
                + "</Recycle_Delete></ExtendCfg>",
            ["PDM/Default/FormSqlQuery/SqlQueryGridCfg_PdmRecycleBin.json"] = "{\"ColCfgs\":[{\"InnerName\":\"name\",\"DisplayName\":\"名称\"},{\"InnerName\":\"Cur_Type\",\"DisplayName\":\"对象类型\"},{\"InnerName\":\"Par_name\",\"DisplayName\":\"父对象名称\"},{\"InnerName\":\"RecycleType\",\"DisplayName\":\"回收类型\"},{\"InnerName\":\"CanRestore\",\"DisplayName\":\"可还原\"},"
                + "{\"InnerName\":\"BtnForRestore\",\"DisplayName\":\"还原\",\"DataType\":1,\"AssemblyName\":\"Briteza.Pdm.CommonUI.dll\",\"AssemblyClass\":\"Briteza.Pdm.CommonUI.BtnForRestore\"},{\"InnerName\":\"BtnForDelete\",\"DisplayName\":\"彻底删除\",\"DataType\":1,\"AssemblyName\":\"Briteza.Pdm.CommonUI.dll\",\"AssemblyClass\":\"Briteza.Pdm.CommonUI.BtnForDelete\"},{\"InnerName\":\"BtnForDownDoc\",\"DisplayName\":\"下载\",\"DataType\":1,\"AssemblyName\":\"Briteza.Pdm.CommonUI.dll\",\"AssemblyClass\":\"Briteza.Pdm.CommonUI.BtnForDownDoc\"}]}",
        };
    }
}
