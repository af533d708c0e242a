// Stand-in for the outside MouseKeyboardActivityMonitor library, which no package registry serves.
// A Hooker names where a listener takes its input from; GlobalHooker is the one MouseDialog asks for.
namespace MouseKeyboardActivityMonitor.WinApi
{
    public abstract class Hooker
    {
    }

    public class GlobalHooker : Hooker
    {
    }
}
