// Stand-in for the game's TaleWorlds.InputSystem assembly: only the members this module calls, written from those calls.
namespace TaleWorlds.InputSystem
{
    public enum InputKey { Invalid, E, Q }

    /// <summary>
    /// The keys of one tick, as the host sets them.
    /// </summary>
    public class InputContext
    {
        public InputKey Released;
        public bool ControlDown;
        public bool IsControlDown() { return ControlDown; }
        public bool IsKeyReleased(InputKey key) { return key == Released; }
    }
}
