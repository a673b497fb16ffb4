using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Lets a workspace's files name only the types that workspaces hold: the program's own, lists of them,
    /// the settings' drawing values and a component's type. A file that names any other type is not read.
    /// </summary>
    public class LayoutBinder : SerializationBinder
    {
        // The settings' drawing values, and what a component's type is kept as
        private static readonly Type[] OtherTypes = { typeof(Color), typeof(Point), typeof(Size), typeof(DashStyle), typeof(object).Assembly.GetType("System.UnitySerializationHolder") };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null rather than throwing when the name can't be resolved, so
            // an unknown type fails the same way as an unlisted one.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsLayoutType(type))
            {
                throw new SerializationException(typeName + " is not part of a workspace");
            }
            return type;
        }

        private static bool IsLayoutType(Type type)
        {
            // A List<T> is allowed only when T is, checked recursively, so List<List<T>> of
            // program types also passes.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsLayoutType(type.GetGenericArguments()[0]);
            }
            return type.Assembly == typeof(LayoutBinder).Assembly || type.IsPrimitive || type == typeof(string) || Array.IndexOf(OtherTypes, type) >= 0;
        }
    }
}
