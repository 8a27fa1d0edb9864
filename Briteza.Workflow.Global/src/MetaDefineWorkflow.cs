using System;

namespace Briteza.Workflow.Global
{
    /// <summary>
    /// 项目元数据
    /// </summary>
    public class MetaDefineWorkflow
    {
        /// <summary>
        /// 要与数据库表一致
        /// </summary>
        public struct Type
        {
            /// <summary>
            /// Value must match the database type name exactly; renaming the constant is free,
            /// changing the string breaks lookups of stored comments.
            /// </summary>
            public const string Sys_TaskComment = "SysTaskComment";
        }

        public struct Relation
        {
            /// <summary>
            /// Relation names are stored in the database, so these strings must stay in step with
            /// the existing rows and tables.
            /// </summary>
            public const string Sys_TaskCommentAttachmentLink = "SysTaskCommentAttachmentLink";
            public const string Sys_TaskCommentLink = "SysTaskCommentLink";
        }

        /// <summary>
        /// RoleA names the task side of each relation; RoleB below names the other end, and the two
        /// must be used as a pair with the same relation.
        /// </summary>
        public struct RoleA
        {
            /// <summary>
            /// 任务下的审核意见与附件 任务=> 意见关系类型
            /// </summary>
            public const string Sys_TaskCommentAttachmentLink = "SysTaskCommentWithAttachment";
            /// <summary>
            /// 任务下的审核意见链接  任务=>意见 关系类型
            /// </summary>
            public const string Sys_TaskCommentLink = "SysTaskWithComment";
        }

        public struct RoleB
        {
            /// <summary>
            /// Attachment side of the task-comment-attachment relation, paired with the RoleA value
            /// of the same field name.
            /// </summary>
            public const string Sys_TaskCommentAttachmentLink = "SysAttachmentInTaskComment";
            public const string Sys_TaskCommentLink = "SysTaskCommentInTask";
        }
    }

    /// <summary>
    /// 我们自己的工作流程枚举.
    /// </summary>
    public class WorkflowEnum{
        /// <summary>
        /// 抄送角色.
        /// </summary>
        public enum CCRole
        {
            /// <summary>
            /// 不能被抄送.
            /// </summary>
             UnCC=0,
            /// <summary>
            /// 手工抄送.
            /// </summary>
             HandCC=1,
            /// <summary>
            /// 系统自动抄送.
            /// </summary>
             AutoCC=2,
            /// <summary>
            /// 手动与自动.
            /// </summary>
             HandAndAuto=3,
            /// <summary>
            /// 当指定的人员
            /// </summary>
             BySysCCEmps=4,
            /// <summary>
            /// 独立表单发送时抄送.
            /// </summary>
             WhenSend=5,
        }

        /// <summary>
        /// 节点人员确定方式
        /// </summary>
        public enum NodeAccepterType
        {
            按角色=0,
            按部门=1,
            按SQL=2,
            // 其他窗口对同样取值的叫法。同值成员按此顺序声明，ToString 才仍得原来的名称（FormLaunchFlow 按名称比较）
            CanSelectPerson=3,
            指定岗位=3,
            按本节点绑定的人员=3,

            CanSelectPersonInRange=4,
            绑定岗位=4,
            由上一步发送人选择=4,

            /// <summary>
            /// Values 5 to 7 are not defined here, so an integer read from storage in that range
            /// will not match a named member.
            /// </summary>
            SpecifiedPerson=8,
            与指定节点的人员相同=8,
            指定的初始化人=8
        }
        /// <summary>
        /// 节点的投递方式，取值同 NodeAccepterType
        /// </summary>
        public enum NodeDeliveryWay
        {
            Appoint=3,
            Bind=4,
            TransferNode=8
        }
        /// <summary>
        /// 节点执行的类型选择器的类型
        /// </summary>
        public enum NodeSelectorModel
        {
            Station=0,
            Dept =1,
            Emp =2,
            SQL=3,
            Url=4,
            GenerUserSelecter=5,

            // 其他窗口对同样取值的叫法
            SameDeptWithFromNodeBinding=1,
            Department=1,
            绑定部门=1,
            AcceptFromNodeBinding=2,
            Person=2,
            绑定人员=2
        }
        /// <summary>
        /// 运行模式.
        /// </summary>
        public enum RunModel
        {
            /// <summary>
            /// 普通模式.
            /// </summary>
            普通 = 0,
            /// <summary>
            /// 合流.
            /// </summary>
            合流 = 1,
            /// <summary>
            /// 分流.
            /// </summary>
            分流 = 2,
            /// <summary>
            /// 分合流.
            /// </summary>
            分合流 = 3,
            /// <summary>
            /// 子线程
            /// </summary>
            子线程=4,
            /// <summary>
            /// 合流的另一叫法（提交时取合流节点的接收人）.
            /// </summary>
            SplitMerge = 1,
        }
        /// <summary>
        /// 待办任务的状态(进程的状态)
        /// </summary>
        public enum ToDoTaskState_Briteza
        {
            /// <summary>
            /// Numeric values are what gets stored, so reordering or renumbering these members
            /// changes the meaning of existing records.
            /// </summary>
            进行=0,
            暂停=1,
            停止=2
        }

        /// <summary>
        /// 节点的类型
        /// </summary>
        public enum TodolistModel
        {
            /// <summary>
            /// 组长模式. 5个都有，第一个处理，其它的4个后续的就不处理了。
            /// </summary>
            抢办模式=0,
            /// <summary>
            /// 会签模式: 有一个未处理,整体的一步步骤就不能往下进行.
            /// </summary>
            协作模式=1,
            /// <summary>
            /// Values are fixed explicitly; new modes should take new numbers rather than reuse
            /// these.
            /// </summary>
            队列模式=2,
            共享模式=3,
            协作组长模式=4

        }
    }
}
