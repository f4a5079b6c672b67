// Stand-in for a gamepad in the hand, for playing the game by hand on this machine: started with
// DOTNET_STARTUP_HOOKS=path/to/Stubs.dll, it plugs the virtual pad in once the game has started
// SDL, then applies the commands it reads from standard input, one a line:
//   press|release|tap BUTTON      A B X Y Back Start BigButton LeftStick RightStick
//                                 LeftShoulder RightShoulder DPadUp DPadDown DPadLeft DPadRight
//   left X Y | right X Y          a stick, each value from -1 to 1, Y up
//   trigger V                     the right trigger, from 0 to 1
//   wait MS | unplug | plug
// Unknown or malformed lines are reported on standard error and skipped.
using System;
using System.Globalization;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using SpaceShooter3D.Stubs;

public class StartupHook
{
    public static void Initialize()
    {
        Thread thread = new Thread(Run);
        thread.IsBackground = true;
        thread.Start();
    }

    static void Run()
    {
        while (!VirtualPad.SdlReady)
            Thread.Sleep(10);
        VirtualPad pad = new VirtualPad();
        pad.Plug();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            bool applied;
            try
            {
                applied = line.Trim().Length == 0 || Apply(pad, line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (ArgumentException)
            {
                applied = false;
            }
            if (!applied)
                Console.Error.WriteLine("virtual pad: skipped '" + line + "'");
        }
    }

    static bool Apply(VirtualPad pad, string[] words)
    {
        Buttons button = 0;
        float[] values = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++)
            if (words[0] != "press" && words[0] != "release" && words[0] != "tap" &&
                !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i - 1]))
                return false;
        bool isButton = words.Length == 2 && Enum.TryParse(words[1], true, out button);
        switch (words[0])
        {
            case "press" when isButton:
                pad.Press(button);
                return true;
            case "release" when isButton:
                pad.Release(button);
                return true;
            case "tap" when isButton:
                pad.Press(button);
                Thread.Sleep(100);
                pad.Release(button);
                return true;
            case "left" when values.Length == 2:
                pad.LeftStick(values[0], values[1]);
                return true;
            case "right" when values.Length == 2:
                pad.RightStick(values[0], values[1]);
                return true;
            case "trigger" when values.Length == 1:
                pad.RightTrigger(values[0]);
                return true;
            case "wait" when values.Length == 1:
                Thread.Sleep((int)values[0]);
                return true;
            case "unplug" when values.Length == 0:
                pad.Unplug();
                return true;
            case "plug" when values.Length == 0:
                pad.Plug();
                return true;
        }
        return false;
    }
}
