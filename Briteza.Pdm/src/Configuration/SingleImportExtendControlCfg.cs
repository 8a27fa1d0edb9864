/*
 * Reads import extension steps from a server XML file, one BritezaObject per element child of the
 * root, in document order. GetRule loads the file on first use and returns that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 导入时的扩展控制步骤，服务器配置文件 PDM/Import/ImportExtendControl.xml：
    /// 根元素下每个子元素一步，属性 AssemblyName、AssemblyClass、AssemblyMethod、errMessage（按顺序执行）
    /// </summary>
    public class SingleImportExtendControlCfg : SingletonServerCfg<SingleImportExtendControlCfg>
    {
        private const string m_strPath = "PDM/Import/ImportExtendControl.xml";
        private IList<BritezaObject> m_lstRule = new List<BritezaObject>();

        public override void InitData()
        {
            XmlElement xmlRoot = _GetServerXml(m_strPath);
            // A missing file leaves an empty list, and comments or text between elements are
            // skipped.
            m_lstRule = xmlRoot == null ? new List<BritezaObject>()
                : xmlRoot.ChildNodes.Cast<XmlNode>().Where(o => o.NodeType == XmlNodeType.Element).Select(_XmlToObject).ToList();
        }

        /// <summary>各步骤的配置（副本）</summary>
        public IList<BritezaObject> GetRule()
        {
            _CheckInit();
            return _Copy(m_lstRule);
        }
    }
}
