namespace Briteza.Workflow.WebServiceMgr
{
    /// <summary>节点接收人的确定方式（节点的 DeliveryWay）</summary>
    public enum emAccepterSetType
    {
        /// <summary>节点绑定的人员</summary>
        Person = 3,
        /// <summary>在节点绑定的范围（部门/人员）内选</summary>
        Relation = 4,
        /// <summary>当前登录人</summary>
        Any = 5,
    }

    /// <summary>在范围内选接收人时的范围（节点的 SelectorModel）</summary>
    public enum emAccepterSelectorModel
    {
        /// <summary>按部门</summary>
        DeptId = 1,
        /// <summary>按人员</summary>
        EmpOASHR = 2,
        /// <summary>按下一节点绑定的角色（不给范围，任意选人）</summary>
        ApplyEmpOasHr = 3,
    }
}
