// Stand-in for the Unity engine's Screen: a fixed portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
    }
}
