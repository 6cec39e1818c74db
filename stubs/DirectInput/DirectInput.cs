// Stand-in for Managed DirectX's keyboard device (Microsoft.DirectX.DirectInput),
// which no package registry serves. It holds only the members FCC uses and does the
// keyboard device's work by following the key events of the cooperating control.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    public class DirectXException : Exception
    {
    }
}

namespace Microsoft.DirectX.DirectInput
{
    public class InputException : DirectXException
    {
    }

    public class InputLostException : InputException
    {
    }

    public class OtherApplicationHasPriorityException : InputException
    {
    }

    public static class SystemGuid
    {
        public static readonly Guid Keyboard = new Guid("0b5c8a3e-6f7d-4e11-9a2b-4b6579626f61");
    }

    public enum DeviceDataFormat
    {
        Keyboard
    }

    [Flags]
    public enum CooperativeLevelFlags
    {
        Exclusive = 1,
        NonExclusive = 2,
        Foreground = 4,
        Background = 8
    }

    public enum Key
    {
        X,
        Z,
        LeftShift,
        Return,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    public class Device
    {
        private readonly List<Key> pressedKeys = new List<Key>();

        public Device(Guid deviceGuid)
        {
        }

        public void SetDataFormat(DeviceDataFormat format)
        {
        }

        public void SetCooperativeLevel(Control owner, CooperativeLevelFlags flags)
        {
            owner.PreviewKeyDown += (sender, e) => e.IsInputKey = true;
            owner.KeyDown += (sender, e) => Press(e.KeyCode, true);
            owner.KeyUp += (sender, e) => Press(e.KeyCode, false);
        }

        public void Acquire()
        {
        }

        public Key[] GetPressedKeys()
        {
            return pressedKeys.ToArray();
        }

        private void Press(Keys keyCode, bool down)
        {
            Key key;
            switch (keyCode)
            {
                case Keys.X: key = Key.X; break;
                case Keys.Z: key = Key.Z; break;
                case Keys.ShiftKey:
                case Keys.LShiftKey: key = Key.LeftShift; break;
                case Keys.Return: key = Key.Return; break;
                case Keys.Up: key = Key.UpArrow; break;
                case Keys.Down: key = Key.DownArrow; break;
                case Keys.Left: key = Key.LeftArrow; break;
                case Keys.Right: key = Key.RightArrow; break;
                default: return;
            }
            pressedKeys.Remove(key);
            if (down)
            {
                pressedKeys.Add(key);
            }
        }
    }
}
