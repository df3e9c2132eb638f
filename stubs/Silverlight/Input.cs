// Stand-in for Silverlight 2's System.Windows.Input: the keys and key events that MelmeVex uses,
// with Silverlight's key codes.
namespace System.Windows.Input {
    public enum Key {
        Escape = 8,
        Left = 14,
        Up = 15,
        Right = 16,
        Down = 17,
        F = 35,
        S = 48,
    }

    public class KeyEventArgs : RoutedEventArgs {
        internal KeyEventArgs(Key key) { Key = key; }

        public Key Key { get; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
