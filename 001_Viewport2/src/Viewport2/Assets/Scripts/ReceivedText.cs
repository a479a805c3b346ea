/*
 * Delegate type for callbacks that take one string and return nothing.
 */
namespace Viewport2.Assets.Scripts
{
    public delegate void ReceivedText(string text);
}
