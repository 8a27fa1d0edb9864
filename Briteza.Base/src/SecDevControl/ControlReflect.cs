/*
 * Resolves a type from an assembly name and a class name, reusing an already-loaded assembly when
 * one has a matching simple name and otherwise loading the file from disk. Backslashes are
 * normalised to the platform separator before any name or path is derived.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 按程序集名和类名找类型：先找已加载的同名程序集，否则从给出的路径或程序目录加载
    /// </summary>
    internal static class ControlReflect
    {
        public static Type FindType(string _strAssembly, string _strClass)
        {
            string strFile = (_strAssembly ?? "").Replace('\\', Path.DirectorySeparatorChar);
            string strName = Path.GetFileNameWithoutExtension(strFile);
            // The match uses only the simple name, ignoring case. For example, "plugins\Foo.dll"
            // becomes "Foo", so any loaded assembly named Foo is used whatever its location.
            Assembly asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, strName, StringComparison.OrdinalIgnoreCase));
            if (asm == null)
            {
                // An absolute path is used only when that file exists. Otherwise only the file
                // name is kept and looked up in the application base directory, so
                // "plugins\Foo.dll" is loaded from BaseDirectory\Foo.dll.
                string strPath = Path.IsPathRooted(strFile) && File.Exists(strFile) ? strFile
                    : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(strFile));
                if (!File.Exists(strPath))
                {
                    throw new FileNotFoundException("程序集不存在:" + _strAssembly, strPath);
                }
                asm = Assembly.LoadFrom(strPath);
            }
            // The class lookup ignores case and does not throw, so the null check below reports
            // the failure.
            Type type = asm.GetType(_strClass, false, true);
            if (type == null)
            {
                throw new TypeLoadException(string.Format("程序集 {0} 中没有类 {1}", asm.GetName().Name, _strClass));
            }
            return type;
        }
    }
}
