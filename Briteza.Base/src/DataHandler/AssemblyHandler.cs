/*
 * Lists the project's DLLs in the application directory and, for one chosen DLL, its creatable
 * public top-level classes, returning names only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Briteza.Base.Configuration;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 一个程序集中的类。
    /// </summary>
    public class AssemblyClassInfo
    {
        public string AssemblyName = "";
        public List<string> ClassName = new List<string>();
    }

    /// <summary>
    /// 程序目录下本项目的程序集（Briteza.*.dll）及其中可创建的公共类，供配置界面选择。
    /// </summary>
    public class AssemblyHandler
    {
        /// <summary>
        /// 程序目录下 Briteza.*.dll 的文件名（按名称排序）。
        /// </summary>
        public List<string> GetAssemblyName()
        {
            return Directory.GetFiles(SinglePathMgr.GetInstance().GetBasePath_App(), "Briteza.*.dll")
                .Select(Path.GetFileName).OrderBy(s => s, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// 程序集中公共、非抽象、非泛型的类的全名（按名称排序）。
        /// </summary>
        public AssemblyClassInfo GetClassName(string _strAssembly)
        {
            // A bare file name is resolved against the application directory; a rooted path is
            // used as given.
            string path = Path.IsPathRooted(_strAssembly) ? _strAssembly : Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), _strAssembly);
            Type[] types;
            try
            {
                // Assembly.LoadFrom keeps the assembly loaded in the process, and load failures
                // other than ReflectionTypeLoadException propagate.
                types = Assembly.LoadFrom(path).GetExportedTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types that failed to load appear as null in ex.Types and are dropped here.
                types = ex.Types.Where(t => t != null && t.IsPublic).ToArray();
            }
            return new AssemblyClassInfo
            {
                AssemblyName = Path.GetFileName(path),
                ClassName = types.Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsNested)
                    .Select(t => t.FullName).OrderBy(s => s, StringComparer.Ordinal).ToList(),
            };
        }
    }
}
