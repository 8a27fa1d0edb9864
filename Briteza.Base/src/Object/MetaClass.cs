using System;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Base.Object
{
    /// <summary>
    /// 元模型中的类。JSON: {"internalName": "类名", "displayName": "显示名", "tableName": "表名", "properties": [MetaProperty...], "functionSets": [MetaFunctionSet...]}
    /// （由 MetaDictionary 从服务器取得后查用）
    /// </summary>
    public class MetaClass
    {
        public string internalName;
        public string displayName;
        public string tableName;
        public List<MetaProperty> properties = new List<MetaProperty>();
        public List<MetaFunctionSet> functionSets = new List<MetaFunctionSet>();

        /// <summary>按显示名找属性（不区分大小写），没有时为 null</summary>
        public MetaProperty GetPropertyByDisplayName(string _strDisplayName)
        {
            return properties.FirstOrDefault(o => string.Equals(o.displayName, _strDisplayName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>类的属性：internalName 为属性名，field 为表中的列名。JSON: {"internalName", "displayName", "field"}</summary>
    public class MetaProperty
    {
        public string internalName;
        public string displayName;
        public string field;
    }

    /// <summary>元模型中的关系。JSON: {"internalName": "关系名"}</summary>
    public class MetaRelation
    {
        public string internalName;
    }

    /// <summary>类的权限功能集。JSON: {"internalName", "functionSet": [MetaFunction...]}</summary>
    public class MetaFunctionSet
    {
        public string internalName;
        public List<MetaFunction> functionSet = new List<MetaFunction>();
    }

    /// <summary>权限功能。JSON: {"internalName", "displayName"}</summary>
    public class MetaFunction
    {
        public string internalName;
        public string displayName;
    }
}
