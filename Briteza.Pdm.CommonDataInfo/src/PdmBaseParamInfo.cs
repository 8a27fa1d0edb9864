/*
 * Checks and writes the Windows registry entries under HKEY_CLASSES_ROOT\jrjpdm that register a
 * URL protocol, so that links of that scheme open a given executable. NeedInitPdmRegInfo compares
 * each stored value with what InitPdmRegInfo writes. A caller can therefore run the check and call
 * the writer only when it returns true. Both calls must get the same executable path for the check
 * to pass afterwards. The class also holds a shared static list of graph nodes.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Microsoft.Win32;

namespace Briteza.Pdm.CommonDataInfo
{
    public class PdmBaseParamInfo
    {
        /// <summary>
        /// 节点的定位目录
        /// </summary>
        public static IList<BritezaGraphNode> m_lstNodeLocationPath;    

        /// <summary>
        /// 检查当前注册表中的信息是否是最新的
        /// </summary>
        /// <param name="_strExePathFile"></param>
        /// <returns></returns>
        public static bool NeedInitPdmRegInfo(string _strExePathFile)
        {
            bool bNeedInit = false;

            try
            {
                // If the key is absent, rk is null and the next line throws; the catch turns that
                // into a true result.
                RegistryKey rk = Registry.ClassesRoot.OpenSubKey("jrjpdm");

                // A missing value makes the "as string" result null, so Equals throws and the
                // catch reports that setup is needed. All four comparisons ignore case in the
                // current culture.
                if (!(rk.GetValue("") as string).Equals("GalvirexPdmProtocol", StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                if (!(rk.GetValue("URL Protocol") as string).Equals(_strExePathFile, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                // The ",1" suffix selects an icon index inside the executable; it must match the
                // suffix InitPdmRegInfo appends.
                if (!(rk.OpenSubKey("DefaultIcon").GetValue("") as string).Equals(_strExePathFile + ",1", StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                // A missing DefaultIcon, shell, open or command subkey makes a chained OpenSubKey
                // return null and throw here, which also yields true.
                if (!(rk.OpenSubKey("shell").OpenSubKey("open").OpenSubKey("command").GetValue("") as string).Equals("\"" + _strExePathFile + "\" \"%1\"", StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }

            // Reached only when all four values match, so this returns false.
            return bNeedInit;
        }

        /// <summary>
        /// 初始化注册表
        /// </summary>
        /// <param name="_strExePathFile"></param>
        public static void InitPdmRegInfo(string _strExePathFile)
        {
            //根注册表结构:
            //[HKEY_CLASSES_ROOT\jrjpdm]  
            //@="GalvirexPdmProtocol"  
            //"URL Protocol"="G:\\PDMClient\\PDMClient.exe"      

            //[HKEY_CLASSES_ROOT\jrjpdm\DefaultIcon]  
            //@="G:\\PDMClient\\PDMClient.exe,1" 

            //[HKEY_CLASSES_ROOT\jrjpdm\shell\open\command]  
            //@="\"G:\\PDMClient\\PDMClient.exe\" \"%1\""

            //注册名称
            RegistryKey subRegcode = Registry.ClassesRoot.CreateSubKey("jrjpdm");
            // CreateSubKey opens the key when it already exists, so running this again overwrites
            // the values rather than failing.
            subRegcode.SetValue("", "GalvirexPdmProtocol");

            //注册程序的路径   
            subRegcode.SetValue("URL Protocol", _strExePathFile);

            //设定jrjpdm的图标
            subRegcode.CreateSubKey("DefaultIcon").SetValue("", _strExePathFile + ",1");

            //注册打开命令
            RegistryKey rkOpen = subRegcode.CreateSubKey("shell").CreateSubKey("open").CreateSubKey("command");
            // "%1" passes the clicked link to the executable as its argument; the path and the
            // link are quoted so that spaces do not split them.
            rkOpen.SetValue("", "\"" + _strExePathFile + "\" \"%1\"");
            rkOpen.GetValue("");
        }
    }
}
