// Stand-in for Microsoft.Practices.EnterpriseLibrary.ExceptionHandling (Microsoft's Enterprise Library):
// the one policy the program names, "Notify User", shows the exception's message to the user.
using System;
using System.Windows.Forms;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        // Returns whether the caller should rethrow the exception.
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (policyName != "Notify User")
            {
                throw new ArgumentException("No exception policy named " + policyName + ".", "policyName");
            }
            MessageBox.Show(exceptionToHandle.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
