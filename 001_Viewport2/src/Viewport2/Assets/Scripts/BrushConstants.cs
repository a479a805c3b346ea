/*
 * Holds six public string constants whose values are spelled exactly like their field names; being
 * const, they are compiled into the code that uses them.
 */
namespace Viewport2.Assets.Scripts
{
    public static class BrushConstants
    {
        public const string Standard = "Standard";
        public const string Heavy = "Heavy";
        public const string Wide = "Wide";
        public const string RocksSmall = "RocksSmall";
        public const string RocksLarge = "RocksLarge";
        public const string Sedimentary = "Sedimentary";
    }
}
