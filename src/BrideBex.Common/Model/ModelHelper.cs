using System.Linq;

namespace BrideBex.Common.Model
{
    public static class ModelHelper<T> where T : class
    {
        /// <summary>
        /// Copies the public read/write properties of source onto target, so that the live
        /// instance raises its own change events. A null source leaves target as it is.
        /// </summary>
        public static void Update(T target, T source)
        {
            if (target == null || source == null)
                return;

            foreach (var property in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                property.SetValue(target, property.GetValue(source));
        }
    }
}
