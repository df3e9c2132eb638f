using System.Windows.Input;

namespace MelmeVex
{
    /// <summary>
    /// Static class that keeps track of the state of every key on the keyboard.
    /// </summary>
    public static class KeyState
    {
        // The maximum number of keys that needs to be tracked
        private const int MAX_KEYS = 256;

        // Arrays of bools - true for held key or value of last pressed.
        static bool[] keyHeld = new bool[MAX_KEYS];
        /// <summary>
        /// Set when a key is released, and cleared by the first GetKeyPressed read. Only one caller
        /// sees each completed press.
        /// </summary>
        static bool[] keyPressed = new bool[MAX_KEYS];

        /// <summary>
        /// Returns whether or not a given key is being held down.
        /// </summary>
        /// <param name="key">The key to check</param>
        /// <returns>True if the key is held, false otherwise</returns>
        public static bool GetKeyHeld(Key key)
        {
            int i = (int)key;
            // Key values outside 0..255 read as not held instead of indexing out of range.
            return (i >= 0 && i < MAX_KEYS) ? keyHeld[i] : false;
        }

        /// <summary>
        /// Lets us set whether a key is being held down.  This is useful
        /// if one control processes a key event, but we want another control
        /// to think that key is still being held down.
        /// </summary>
        /// <param name="key">The key to set</param>
        /// <param name="value">Whether the key is being held</param>
        public static void SetKeyHeld(Key key, bool value)
        {
            int i = (int)key;
            if (i < 0 || i >= MAX_KEYS)
                return;

            keyHeld[i] = value;
        }

        /// <summary>
        /// Gets whether a key was pressed since the last time the method was called.
        /// This allows for a simple way to check whether a key was pressed and released.
        /// </summary>
        /// <param name="key">The key to check</param>
        /// <returns>True if it was pressed since the last check, false otherwise</returns>
        public static bool GetKeyPressed(Key key)
        {
            int i = (int)key;
            // Reading consumes the flag. Calling this twice in the same frame returns true at most
            // once.
            return (i >= 0 && i < MAX_KEYS) ? GetPressedAndReset(i) : false;
        }

        /// <summary>
        /// Used internally to track new key presses.
        /// </summary>
        /// <param name="i">The key index to check</param>
        /// <returns>Whether it was pressed since the last check</returns>
        private static bool GetPressedAndReset(int i)
        {
            bool pressed = keyPressed[i];
            keyPressed[i] = false;  // clear the "pressed" status
            return pressed;
        }

        /// <summary>
        /// Event handler to be subscribed to the application's KeyUp event.
        /// </summary>
        public static void OnKeyUp(object sender, KeyEventArgs e)
        {
            int i = (int)e.Key;
            keyHeld[i] = false;
            // The press is recorded on release, so GetKeyPressed reports a full press-and-release,
            // not a held key.
            keyPressed[i] = true;
        }

        /// <summary>
        /// Event handler to be subscribed to the application's KeyDown event.
        /// </summary>
        public static void OnKeyDown(object sender, KeyEventArgs e)
        {
            int i = (int)e.Key;
            // Only the held state changes here. Key auto-repeat keeps it true and never sets
            // keyPressed.
            keyHeld[i] = true;
        }
    }
}
