/*
 * Mirrors the Microsoft.Win32.RegistryKey members used here, so registry access can be
 * substituted. CreateSubKey and OpenSubKey return IRegistryKey again, and the interface is
 * IDisposable, so opened keys need Close or Dispose.
 */
using System;
using Microsoft.Win32;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the Registry resource.
    /// </summary>
    public interface IRegistryKey : IDisposable
    {
        void Close();
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck);
        object GetValue(string name);
        IRegistryKey OpenSubKey(string name);
        void SetValue(string name, object value, RegistryValueKind valueKind);
        void DeleteSubKey(string subkey);
        /// <summary>
        /// This and the later bool overloads take a flag that says whether a missing subkey or
        /// value should throw.
        /// </summary>
        void DeleteSubKey(string subkey, bool throwOnMissingKey);
        void DeleteSubKeyTree(string subkey);
        void DeleteSubKeyTree(string subkey, bool throwOnMissingKey);
        void DeleteValue(string name);
        void DeleteValue(string name, bool throwOnMissingValue);
        void Flush();

    }
}
