/*
 * Creates objects and calls methods on classes named by configuration, loading their assembly by
 * path. Both public methods go through _GetType, which resolves a relative assembly name against
 * the application path from SinglePathMgr, accepts the name without .dll and finds the class
 * ignoring case. Exceptions thrown inside the target constructor or method reach the caller
 * unwrapped.
 */
using System;
using System.IO;
using System.Reflection;
using Briteza.Base.Configuration;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 按配置的程序集名/路径和类名反射创建对象、调用方法。程序集名不带目录时在程序目录下找。
    /// </summary>
    public static class ReflectHelper
    {
        static Type _GetType(string _strAssembly, string _strClass)
        {
            string path = _strAssembly;
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), path);
            }
            // The exact name wins; .dll is appended only when the bare name is not a file but
            // name.dll is.
            if (!File.Exists(path) && File.Exists(path + ".dll"))
            {
                path += ".dll";
            }
            Assembly asm = Assembly.LoadFrom(path);
            // No throw and a case-insensitive lookup, so a missing class is reported below with
            // both names.
            Type type = asm.GetType(_strClass, false, true);
            if (type == null)
            {
                throw new TypeLoadException(string.Format("程序集[{0}]中没有类[{1}]", _strAssembly, _strClass));
            }
            return type;
        }

        /// <summary>
        /// 创建类的实例，_arrArgs 为构造参数（可为 null，即无参构造）。
        /// </summary>
        public static object CreateCoClass(string _strAssembly, string _strClass, object[] _arrArgs = null)
        {
            try
            {
                return Activator.CreateInstance(_GetType(_strAssembly, _strClass), _arrArgs ?? new object[0]);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// 调用类的方法（静态方法直接调用，否则先用无参构造创建实例），返回方法的返回值。
        /// </summary>
        public static object InvokeAssemblyMethod(string _strAssembly, string _strClass, string _strMethod, object[] _arrArgs)
        {
            Type type = _GetType(_strAssembly, _strClass);
            int nArgs = _arrArgs == null ? 0 : _arrArgs.Length;
            MethodInfo method = null;
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // The first public method with this name and parameter count is taken; overloads
                // with the same count are not told apart, and null arguments match only
                // parameterless methods.
                if (m.Name == _strMethod && m.GetParameters().Length == nArgs)
                {
                    method = m;
                    break;
                }
            }
            if (method == null)
            {
                throw new MissingMethodException(_strClass, _strMethod);
            }
            try
            {
                // An instance method gets a fresh instance from the public parameterless
                // constructor on every call, so no state carries between calls.
                return method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), _arrArgs);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
    }
}
