/*
 * Four handheld preset kinds with fixed integer values from zero to three.
 */
namespace ScanboxEngine
{
  internal enum HandheldPresetType : int
  {
    Standard = 0,
    Strict = 1,
    Marker = 2,
    MarkerFine = 3,
  }
}
