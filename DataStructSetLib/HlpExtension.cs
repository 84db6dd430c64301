using System.Reflection;

namespace DataStructSetLib
{
    public static class HlpExtension
    {
        /// <summary>
        /// Sets a field of a struct held by the caller: the struct is boxed, the field set on the
        /// box and the box copied back through ref.
        /// </summary>
        public static void SetValueForValueType<T>(this FieldInfo field, ref T item, object value) where T : struct
        {
            object boxed = item;
            field.SetValue(boxed, value);
            item = (T)boxed;
        }
    }
}
