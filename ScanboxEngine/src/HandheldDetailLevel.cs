/*
 * Integer-backed detail levels run from High at zero to Low at two.
 */
namespace ScanboxEngine
{
  internal enum HandheldDetailLevel : int
  {
    High = 0,
    Medium = 1,
    Low = 2,
  }
}
