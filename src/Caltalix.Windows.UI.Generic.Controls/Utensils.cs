using System;

namespace Caltalix.Windows.UI.Generic.Controls
{
    public static class Utensils
    {
        // A key that no other node or component has
        public static string GetUniqueKey()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
