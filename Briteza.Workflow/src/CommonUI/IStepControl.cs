namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 步骤窗口（BritezaStepTab 的一步）：进入时 RefreshData(本步上次的结果)，从上一步进入时再 RefreshFromPrev(上一步的结果)；
    /// 下一步或完成前 ValidateData，通过后 Save 把结果放进 Result；退回上一步前 TempSave。
    /// </summary>
    public interface IStepControl
    {
        object Result { get; }
        void RefreshData(object _obj);
        void RefreshFromPrev(object _obj);
        bool ValidateData(out string _strMsg);
        void Save();
        void TempSave();
    }
}
