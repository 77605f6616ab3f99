// Stand-in for the installer's hidden-string table. The real texts are hidden and are not rebuilt
// here: each member gives a neutral placeholder naming its member, never its text.
namespace InstInterface
{
    internal static class StringRes
    {
        internal static string awM9UWKqEu => "#awM9UWKqEu";
        internal static string awQSA9TPZq => "#awQSA9TPZq";
        internal static string awUFinJZFy => "#awUFinJZFy";
        internal static string awjqoTjZ_C => "#awjqoTjZ_C";
        internal static string awodf6fsvT => "#awodf6fsvT";
        internal static string ax2_5VSpUg => "#ax2_5VSpUg";
        internal static string ax4grGDPos => "#ax4grGDPos";
        internal static string ax8tFW6i5z => "#ax8tFW6i5z";
        internal static string axbCYTGHfj => "#axbCYTGHfj";
        internal static string axhBSDHWV8 => "#axhBSDHWV8";
        internal static string axiV2BMMjb => "#axiV2BMMjb";
    }
}
