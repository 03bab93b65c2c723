/*
 * Projector colours backed by fixed integers, with Blue at zero and White at three.
 */
namespace ScanboxEngine
{
  public enum ProjectorColors : int
  {
    Blue = 0,
    Green = 1,
    Red = 2,
    White = 3,
  }
}
