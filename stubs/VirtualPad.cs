// Stand-in for a gamepad on this machine, which has none: a virtual Xbox-style game controller
// plugged into SDL, MonoGame's input layer, so that the game's own GamePad calls see a connected
// pad. MonoGame notices it, and reads its buttons and axes, in its own event loop (Game.Run).
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace SpaceShooter3D.Stubs
{
    public class VirtualPad
    {
        const string Sdl = "libSDL2-2.0.so.0";
        const int JoystickTypeGameController = 2;
        const int AxisCount = 6;
        const int LeftTriggerAxis = 4;
        const int RightTriggerAxis = 5;

        /// <summary>
        /// The buttons in the order of the mapping below: b0 is A, b1 B, and so on.
        /// </summary>
        static readonly Buttons[] buttons =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        const string Mapping = ",Virtual Pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8," +
            "leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14," +
            "leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,";

        [StructLayout(LayoutKind.Sequential)]
        struct JoystickGuid
        {
            public long Low, High;
        }

        [DllImport(Sdl)] static extern int SDL_WasInit(uint flags);
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] static extern bool SDL_JoystickIsVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern JoystickGuid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickGetGUIDString(JoystickGuid guid, byte[] text, int size);
        [DllImport(Sdl)] static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        IntPtr joystick;

        /// <summary>
        /// True once SDL's joystick part is running, which MonoGame starts when a Game is made.
        /// </summary>
        public static bool SdlReady
        {
            get { return SDL_WasInit(0x200) != 0; }
        }

        public bool IsPlugged
        {
            get { return joystick != IntPtr.Zero; }
        }

        /// <summary>
        /// Plugs the pad in, with every button up, both sticks centred and both triggers released.
        /// </summary>
        public void Plug()
        {
            if (IsPlugged)
                return;
            int index = SDL_JoystickAttachVirtual(JoystickTypeGameController, AxisCount, buttons.Length, 0);
            if (index < 0)
                throw new InvalidOperationException("SDL refused the virtual pad");
            byte[] guid = new byte[33];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), guid, guid.Length);
            // The mapping makes SDL, and so MonoGame, take the joystick for a game controller.
            SDL_GameControllerAddMapping(System.Text.Encoding.ASCII.GetString(guid, 0, 32) + Mapping);
            joystick = SDL_JoystickOpen(index);
            // A trigger's axis runs from -32768, released, to 32767, fully pressed.
            SDL_JoystickSetVirtualAxis(joystick, LeftTriggerAxis, short.MinValue);
            SDL_JoystickSetVirtualAxis(joystick, RightTriggerAxis, short.MinValue);
        }

        public void Unplug()
        {
            if (!IsPlugged)
                return;
            SDL_JoystickClose(joystick);
            joystick = IntPtr.Zero;
            for (int i = SDL_NumJoysticks() - 1; i >= 0; i--)
                if (SDL_JoystickIsVirtual(i))
                    SDL_JoystickDetachVirtual(i);
        }

        public void Press(Buttons button)
        {
            SetButton(button, 1);
        }

        public void Release(Buttons button)
        {
            SetButton(button, 0);
        }

        void SetButton(Buttons button, byte value)
        {
            int index = Array.IndexOf(buttons, button);
            if (index < 0)
                throw new ArgumentException("The pad has no button " + button);
            SDL_JoystickSetVirtualButton(joystick, index, value);
        }

        /// <summary>
        /// Sets the left stick, x and y from -1 to 1 with y pointing up as in XNA.
        /// </summary>
        public void LeftStick(float x, float y)
        {
            SetStick(0, x, y);
        }

        public void RightStick(float x, float y)
        {
            SetStick(2, x, y);
        }

        /// <summary>
        /// Sets the right trigger, from 0 released to 1 fully pressed.
        /// </summary>
        public void RightTrigger(float value)
        {
            SDL_JoystickSetVirtualAxis(joystick, RightTriggerAxis, (short)(short.MinValue + MathF.Round(Math.Clamp(value, 0, 1) * ushort.MaxValue)));
        }

        void SetStick(int axis, float x, float y)
        {
            // SDL's Y axis points down; MonoGame flips it back.
            SDL_JoystickSetVirtualAxis(joystick, axis, (short)MathF.Round(Math.Clamp(x, -1, 1) * short.MaxValue));
            SDL_JoystickSetVirtualAxis(joystick, axis + 1, (short)MathF.Round(-Math.Clamp(y, -1, 1) * short.MaxValue));
        }
    }
}
