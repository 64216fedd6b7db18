/*
 * Finds an external CPU control library's directory in the 32-bit registry view of the local
 * machine, loads a fixed DLL from there and creates an instance of a named type from it, then
 * drives that instance only through reflected calls. BaseInitialization must run first. It fills
 * the three shared fields in turn, each step only if the one before produced a value, and ends by
 * calling the instance's Initialization method with the supplied version. Free calls
 * UnInitialization when an instance exists and then clears all three fields, so a later
 * BaseInitialization starts over.
 */
using System;
using System.Reflection;

namespace ValraRen.ROGHelper.ROGCPUControl
{
    public class ROGCPUControlHelper
    {
        protected Assembly g_assemblyDLL = null;
        protected Type g_briveriaCPUControlType = null;
        protected Object g_briveriaCPUControl = null;

        public ROGCPUControlHelper()
        {

        }

        /// <summary>
        /// Reads a public instance field by name through InvokeMember with GetField. A missing
        /// field, a null target or any other exception is swallowed and yields null, so callers
        /// cannot tell a failure from a field whose value really is null.
        /// </summary>
        protected object GetFieldValue(Object targetObject, string FieldName)
        {
            Object result = null;
            try
            {
                Type targetType = targetObject.GetType();
                result = targetType.InvokeMember(FieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField, null, targetObject, null);
            }
            catch (Exception)
            {
            }
            return result;
        }

        protected string GetCPUControlPath()
        {
            string CPUControlInstalledDir = String.Empty;
            // Returns an empty string when the key or its InstalledDir value is absent, which
            // BaseInitialization treats as not installed.
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            if (baseKey != null)
            {
                Microsoft.Win32.RegistryKey LGIDKey = baseKey.OpenSubKey("SOFTWARE\\Wow6432Node\\BRIVERIA\\ROG CPU Control");
                if (LGIDKey != null)
                {
                    // The cast assumes a string value; any other registry type throws
                    // InvalidCastException, which BaseInitialization catches and turns into false.
                    CPUControlInstalledDir = (String)LGIDKey.GetValue("InstalledDir", String.Empty);
                }
            }
            return CPUControlInstalledDir;
        }

        protected bool BaseInitialization(UInt32 CurrentGamingCenterVersion, string LoadFullClassName)
        {
            Boolean Result = false;
            string CPUControlFilePath;
            try
            {
                CPUControlFilePath = GetCPUControlPath();
                if (String.IsNullOrEmpty(CPUControlFilePath))
                {
                    return false;
                }
                // The file name is appended with no separator, so the stored directory must
                // already end in one for the resulting path to be valid.
                CPUControlFilePath += "PriraVan.dll";
                g_assemblyDLL = Assembly.LoadFrom(CPUControlFilePath);
                if (g_assemblyDLL != null)
                    g_briveriaCPUControlType = g_assemblyDLL.GetType(LoadFullClassName);
                if (g_briveriaCPUControlType != null)
                    g_briveriaCPUControl = Activator.CreateInstance(g_briveriaCPUControlType);
                if (g_briveriaCPUControl != null)
                {
                    // The reflected Initialization must take the version and return bool; its
                    // value becomes the result, while a throw inside it or a non-bool return ends
                    // in the catch with false.
                    Result = (bool)g_briveriaCPUControlType.InvokeMember("Initialization", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, g_briveriaCPUControl, new Object[] { CurrentGamingCenterVersion });
                }
            }
            catch (Exception)
            {
                Result = false;
            }
            return Result;
        }
        protected void Free()
        {
            if (g_briveriaCPUControl != null)
            {
                // Exceptions from UnInitialization are not caught; they reach the caller before
                // the fields below are cleared.
                g_briveriaCPUControlType.InvokeMember("UnInitialization", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, g_briveriaCPUControl, null);
            }
            g_assemblyDLL = null;
            g_briveriaCPUControlType = null;
            g_briveriaCPUControl = null;
        }
    }
}
