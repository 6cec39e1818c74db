/*
 * Turns keyboard state into one-button-at-a-time controller reads. SetKeyState snapshots eight
 * keys, each GetPad call returns one button and advances a cursor, and writing 1 then 0 through
 * SetPad1 rewinds both cursors over the same keyState.
 */
using System;
using Microsoft.DirectX.DirectInput;

namespace FCC
{
    class PAD
    {
        /// <summary>
        /// Index order is the read order: X, Z, LeftShift, Return, Up, Down, Left, Right.
        /// </summary>
        private bool[] keyState;
        private int readCountPad1;
        private int readCountPad2;
        private int resetCount;

        public PAD()
        {
            this.keyState = new bool[8];
            this.readCountPad1 = 0;
            this.readCountPad2 = 0;
            this.resetCount = 0;
        }


        public void ReadKeys()
        {
            Microsoft.DirectX.DirectInput.Key[] keys = Keyboard.Instance.GetPushedKeys();
            this.SetKeyState(keys);
        }

        public void SetKeyState(Microsoft.DirectX.DirectInput.Key[] keys)
        {
            // A null array, which Keyboard returns when the device is lost, keeps the previous
            // state.
            if (keys != null)
            {
                keyState[0] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.X) >= 0;
                keyState[1] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.Z) >= 0;
                keyState[2] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.LeftShift) >= 0;
                keyState[3] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.Return) >= 0;
                keyState[4] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.UpArrow) >= 0;
                keyState[5] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.DownArrow) >= 0;
                keyState[6] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.LeftArrow) >= 0;
                keyState[7] = Array.IndexOf(keys, Microsoft.DirectX.DirectInput.Key.RightArrow) >= 0;
            }
        }

        public int GetPad1()
        {
            int value = 0;
            // Pressed reads as 0x41, released as 0; the cursor wraps from 7 to 0. E.g. with only
            // Return held, eight reads after a rewind give 0,0,0,0x41,0,0,0,0.
            if (keyState[readCountPad1])
            {
                value = 0x41;
            }
            ++readCountPad1;
            if (readCountPad1 > 7)
            {
                readCountPad1 = 0;
            }
            return value;
        }

        public void SetPad1(int value)
        {
            // Other values are ignored; resetCount is not cleared again, so after the first 1
            // every later write of 0 rewinds both cursors.
            if (value == 1)
            {
                this.resetCount = 1;
            }
            else if (value == 0 && this.resetCount == 1)
            {
                this.readCountPad1 = 0;
                this.readCountPad2 = 0;
            }
        }

        public int GetPad2()
        {
            int value = 0;
            if (keyState[readCountPad2])
            {
                value = 0x41;
            }
            ++readCountPad2;
            if (readCountPad2 > 7)
            {
                readCountPad2 = 0;
            }
            return value;
        }
    }
}
