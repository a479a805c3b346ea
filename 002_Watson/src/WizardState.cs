/*
 * Names four wizard stages; declaration order gives them values zero through three.
 */
namespace Watson
{
  public enum WizardState
  {
    Welcome,
    Diagnostics,
    Feedback,
    Finish
  }
}
