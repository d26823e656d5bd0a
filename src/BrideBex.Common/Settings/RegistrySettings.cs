using System;
using System.Linq;
using System.Text.Json;
using Microsoft.Win32;

namespace BrideBex.Common.Settings
{
    /// <summary>
    /// Stores one T as JSON in the key Software\{path} of the current user.
    /// </summary>
    public class RegistrySettings<T> : IDisposable where T : class
    {
        private const string VALUE_NAME = "Value";
        private readonly RegistryKey key;

        public RegistrySettings(string[] path)
        {
            key = Registry.CurrentUser.CreateSubKey(string.Join("\\", new[] { "Software" }.Concat(path)));
        }

        /// <summary>
        /// The stored T, or null when nothing is stored yet.
        /// </summary>
        public T Load()
        {
            return key.GetValue(VALUE_NAME) is string json ? JsonSerializer.Deserialize<T>(json) : null;
        }

        public void Save(T value)
        {
            key.SetValue(VALUE_NAME, JsonSerializer.Serialize(value));
        }

        public void Dispose() => key.Dispose();
    }
}
