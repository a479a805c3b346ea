/*
 * Names three disk-space quantities as ulong-backed values one through three.
 */
namespace Watson.Hardware
{
  public enum DiskSpaceFlags : ulong
  {
    FreeBytesAvailable = 1,
    TotalNumberOfBytes = 2,
    TotalNumberOfFreeBytes = 3
  }
}
