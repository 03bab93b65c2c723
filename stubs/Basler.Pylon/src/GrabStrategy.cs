// Stand-in for Basler.Pylon (camera SDK), camera part: how frames are queued.
namespace Basler.Pylon { public enum GrabStrategy { OneByOne, LatestImageOnly, LatestImages, UpcomingImage } }
