namespace Caltalix.Windows.UI.Support
{
    public static class Characteristics
    {
        // Milliseconds between two updates of the running components
        public const int ControlUpdateTime = 100;
    }
}
