/*
 * Adapts a Microsoft.Win32.RegistryKey to IRegistryKey by forwarding each member to the held key
 * and passing every returned key through Wrap, so callers stay on the interface. Close and Dispose
 * both release that one key, so the wrapper should not be used after either.
 */
using System;
using Microsoft.Win32;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Wraps a <see cref="RegistryKey"/>; sub keys come back wrapped, and a missing sub key comes
    /// back as null, as it does from the registry.
    /// </summary>
    public class RegistryKeyWrap : IRegistryKey
    {
        private readonly RegistryKey _key;

        public RegistryKeyWrap(RegistryKey key)
        {
            // Rejecting null here lets every member use _key without a check; a null that the
            // registry returns is handled by Wrap instead.
            if (key == null) throw new ArgumentNullException("key");
            _key = key;
        }

        /// <summary>
        /// Needed because the constructor throws on null while OpenSubKey and CreateSubKey may
        /// return null.
        /// </summary>
        private static IRegistryKey Wrap(RegistryKey key)
        {
            return key == null ? null : new RegistryKeyWrap(key);
        }

        public void Close()
        {
            _key.Close();
        }

        public IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck)
        {
            // RegistryKey.CreateSubKey opens the sub key when it already exists instead of
            // failing.
            return Wrap(_key.CreateSubKey(subkey, permissionCheck));
        }

        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public IRegistryKey OpenSubKey(string name)
        {
            return Wrap(_key.OpenSubKey(name));
        }

        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            _key.SetValue(name, value, valueKind);
        }

        public void DeleteSubKey(string subkey)
        {
            // This overload throws when the sub key is missing; both overloads also fail when the
            // sub key has sub keys of its own.
            _key.DeleteSubKey(subkey);
        }

        public void DeleteSubKey(string subkey, bool throwOnMissingKey)
        {
            // With throwOnMissingKey false, a missing sub key is ignored.
            _key.DeleteSubKey(subkey, throwOnMissingKey);
        }

        public void DeleteSubKeyTree(string subkey)
        {
            _key.DeleteSubKeyTree(subkey);
        }

        public void DeleteSubKeyTree(string subkey, bool throwOnMissingKey)
        {
            _key.DeleteSubKeyTree(subkey, throwOnMissingKey);
        }

        public void DeleteValue(string name)
        {
            _key.DeleteValue(name);
        }

        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            _key.DeleteValue(name, throwOnMissingValue);
        }

        public void Flush()
        {
            _key.Flush();
        }

        public void Dispose()
        {
            _key.Dispose();
        }
    }
}
