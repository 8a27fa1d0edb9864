using System;

namespace Briteza.Base.Object
{
    /// <summary>
    /// BritezaGraphNode.strategy 的位含义（BatchDo 按节点执行）。低 4 位是对象操作，0x10-0x80 是与父节点关系(relation)的操作，
    /// 0x400 是连同关系一起删除。文件里直接写的数值：
    ///   1    = 0x001 新建对象（不建关系）：FormRemark 新建提取配置
    ///   17   = 0x011 新建对象并建立与父节点的关系：新文件夹/产品/提取出的零件挂到父节点下
    ///   18   = 0x012 保存对象（id 为 0 时新建，否则更新）并建立与父节点的关系：FormPdmFolderTree 比对后用右侧数据
    ///   24   = 0x018 对象不动，只建立与父节点的关系：把已上传的文件挂到版次(PdmDocumentItrFile)
    ///   66   = 0x042 更新对象并去掉与父节点的关系：配置行互换 id 后保存（根节点，没有关系）
    ///   68   = 0x044 删除对象及其与父节点的关系：禁用/删除配置行、删除权限、删除任务意见(0x44)
    ///   129  = 0x081 新建对象，关系不处理：新建配置行（根节点）
    ///   130  = 0x082 更新对象（只写给出的属性），关系不处理
    ///   132  = 0x084 删除对象，关系不处理：FormRemark 删除多关系配置
    ///   136  = 0x088 对象与关系都不动：父节点锚点，只处理其子节点
    ///   1024 = 0x400 删除对象及其全部关系：FormRemark 删除程序集/提取配置
    ///   1152 = 0x480 删除对象及其全部关系（根节点）：删除人员/角色/部门
    /// BuildGraphOfUpload 以 (strategy &amp; 4)、(&amp; 8)、(&amp; 1024) 判断节点不上传（删除或保持不动）。
    /// 下列各常量类是这些码的具名写法；0x1000 以上的位是文档生命周期与上传流程的操作。
    /// </summary>
    public static class BritezaStrategyCodes
    {
        public const int EntityStore = 0x001;
        public const int EntitySave = 0x002;
        public const int EntityDelete = 0x004;
        public const int EntityIgnore = 0x008;
        public const int RelationCreate = 0x010;
        public const int RelationUpdate = 0x020;
        public const int RelationRemove = 0x040;
        public const int RelationIgnore = 0x080;
        public const int DeleteCascade = 0x400;
    }

    /// <summary>AuditHelper：审计记录作为单独的根节点保存</summary>
    public static class Strategy
    {
        /// <summary>1：新建对象（不建关系）</summary>
        public const int STORE = 0x001;
    }

    /// <summary>ScreenShotHelper：版次下挂/摘批注文件</summary>
    public static class InterfaceOperation
    {
        /// <summary>136：节点对象原样作为父节点锚点</summary>
        public const int attach = 0x088;
        /// <summary>17：新建对象并建立与父节点的关系</summary>
        public const int create = 0x011;
        /// <summary>72：对象不动，去掉与父节点的关系</summary>
        public const int detach = 0x048;
    }

    /// <summary>FormRole：角色加/减人员，按位组合后转 int</summary>
    [Flags]
    public enum emGRAPHNODE_OPERATION_STRATEGY
    {
        /// <summary>0x08：对象不动</summary>
        GRAPHNODE_OPERATION_ENTITY_IGNORE = 0x008,
        /// <summary>0x10：建立与父节点的关系</summary>
        GRAPHNODE_OPERATION_RELATION_CREATE = 0x010,
        /// <summary>0x40：去掉与父节点的关系</summary>
        GRAPHNODE_OPERATION_RELATION_REMOVE = 0x040,
        /// <summary>0x80：关系不处理（根节点；ENTITY_IGNORE|ATTR_IGNORE = 136）</summary>
        GRAPHNODE_OPERATION_ATTR_IGNORE = 0x080,
    }

    /// <summary>FormRightManagement：非对象权限行（根节点）</summary>
    public static class emSTRATEGY
    {
        /// <summary>129：新建该行（还没有 id 的行）</summary>
        public const int PS_INSERT_IF_NOT_EXISTENT = 0x081;
        /// <summary>132：删除该行（调用方不把这种节点放进图）</summary>
        public const int PS_CLEAR = 0x084;
    }

    /// <summary>检入合并（BaseStepDoCheckin_MegerStrategy）给节点的策略</summary>
    public static class emImportStrategy
    {
        /// <summary>24：节点只作参照（relation 带 reference=1），对象不导入，只建立关系并处理子节点</summary>
        public const int EXPORTCHILDONLY = 0x018;
        /// <summary>136：不导入该节点（已存在、无权或状态不符）</summary>
        public const int IGNOREIMPORT = 0x088;
        /// <summary>17：作为新对象导入并建立关系</summary>
        public const int IMPORTADD = 0x011;
        /// <summary>136：服务器已有、上传中没有的文档关系，保持不变</summary>
        public const int DONOTHING = 0x088;
    }

    /// <summary>上传合并（BuildGraphMegerStrategy）给节点的策略</summary>
    public static class emPersistentStrategy
    {
        /// <summary>0：节点不单独保存，只是参照另一个上传节点(matchedNodeId)或已存对象(relation 的 reference_objid)</summary>
        public const int NONE = 0;
        /// <summary>136：忽略，对象与关系保持不变</summary>
        public const int GIGNORE = 0x088;
        /// <summary>17：新建对象并建立关系</summary>
        public const int GCREATE = 0x011;
        /// <summary>编制中(LifeState 0)的文档升版，保留对原对象的参照(reference_objid)</summary>
        public const int ENGARDE_REVISE = 0x1000;
        /// <summary>编制中(LifeState 0)的文档另存为新版，不带原关系</summary>
        public const int ENGARDE_SAVEAS_WO_RELATION = 0x2000;
        /// <summary>已发布(LifeState 2)的文档升版，保留对原对象的参照(reference_objid)</summary>
        public const int RELEASED_REVISE = 0x4000;
        /// <summary>已发布(LifeState 2)的文档另存为新版，不带原关系（relation 置为 null）</summary>
        public const int RELEASED_SAVEAS_WO_RELATION = 0x8000;
    }

    /// <summary>UploadFileEx：导入文件/文件夹时节点的策略</summary>
    public static class emBritezaCRUDStrategy
    {
        /// <summary>17：新建对象（有本地路径的文档）并建立关系</summary>
        public const int Create = 0x011;
        /// <summary>0x10000：已存在则沿用（文件夹、零件、无本地路径的文档），否则新建；建立关系</summary>
        public const int CreateOrReuse = 0x10000 | 0x011;
    }

    /// <summary>上传比对（AbstractDoUpload_MegerStrategy、DoUpload_Prev_Integration）给节点的策略，用时转 int</summary>
    public enum emUploadStrategy
    {
        /// <summary>136：忽略（无权、设置不允许或状态不符）</summary>
        ENSURE_NODE_STRATEGY_IGNORE = 0x088,
        /// <summary>编制中(LifeState 0)的文档直接升版</summary>
        COINTRAST_STRATEGY_UPGRADE = 0x20000,
        /// <summary>已发布(LifeState 2)的文档修订</summary>
        COINTRAST_STRATEGY_REVER = 0x40000,
        /// <summary>新建并与同类节点并列挂载，编号自动递增</summary>
        SAVE_NODE_LATERAL_CREATE = 0x80000 | 0x011,
    }

    /// <summary>提取结构后建零件/文档（DoUpload_Prev_AfterExtractBuildStructure、DoUpload_Next_ValidateProp），按位组合</summary>
    public static class BritezaGraphOpStrategy
    {
        /// <summary>查询零件，没有则新建零件并建零件版本</summary>
        public const int QueryOrCreateAndCreatePartRev = 0x0100000;
        /// <summary>检出</summary>
        public const int CheckOut = 0x0200000;
        /// <summary>更新零件版本</summary>
        public const int UpdatePartRev = 0x0400000;
        /// <summary>检入</summary>
        public const int CheckIn = 0x0800000;
        /// <summary>新建零件版本</summary>
        public const int CreatePartRev = 0x1000000;
        /// <summary>新建文档</summary>
        public const int CreateDocument = 0x2000000;
        /// <summary>新建 EPM（三维）文档</summary>
        public const int CreateEPM = 0x4000000;
    }

    /// <summary>提取的 BOM 导入到已有结构时的合并方式（多种写法同值）</summary>
    public enum emGraphMergeMode
    {
        /// <summary>与已有结构合并</summary>
        Merge = 0, MERGE = 0,
        /// <summary>覆盖（替换）已有结构</summary>
        Replace = 1, OVERRIDE = 1,
        /// <summary>无图合并：合并，但不挂图纸</summary>
        MERGE_NO_DRW = 2,
    }

    /// <summary>导入 BOM 时对借用（已存在）零件的处理</summary>
    public enum emInputReferenceMode
    {
        /// <summary>仅借用，不改已存零件</summary>
        REF_ONLY = 0,
        /// <summary>借用并更新已存零件的属性</summary>
        UPDATE = 1,
    }
}
