/*
 * Wraps a DirectInput keyboard as a lazily created singleton. Create must be called with a window
 * before GetPushedKeys, and the device reports keys only while that window is in the foreground.
 */
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;

namespace FCC
{
    public class Keyboard
    {
        private static volatile Keyboard instance;
        private static object syncRoot = new object();
        private Device device;

        private Keyboard()
        {

        }

        public void Create(Control owner)
        {
            this.device = new Device(SystemGuid.Keyboard);
            this.device.SetDataFormat(DeviceDataFormat.Keyboard);
            // 協調動作モードの指定
            this.device.SetCooperativeLevel(owner, CooperativeLevelFlags.Foreground | CooperativeLevelFlags.NonExclusive);
        }

        public static Keyboard Instance
        {
            get
            {
                // The lock is taken on every access, not only the first.
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new Keyboard();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// On an input error, such as the window losing focus, it pumps window messages and tries
        /// to reacquire the device, then returns null for this call, so callers must accept null.
        /// </summary>
        public Key[] GetPushedKeys()
        {
            // キーボードからデータを取り出す
            Key[] pushedKeys = null;
            try
            {
                pushedKeys = this.device.GetPressedKeys();
            }
            catch (InputException)
            {
                // ウインドウアクティブでなくなった時
                Application.DoEvents();
                try
                {
                    device.Acquire();
                }
                catch (InputLostException ex) { }
                catch (OtherApplicationHasPriorityException ex) { }
            }
            return pushedKeys;
        }
    }
}
