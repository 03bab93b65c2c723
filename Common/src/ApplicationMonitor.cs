using System.Windows.Forms;

namespace Common {
  /// <summary>
  /// Must override other Cameras UIExists and IsBusy methods.
  /// </summary>
  public class ApplicationMonitor {//Needs to stay non-static for overriding
    /// <summary>
    /// Check to see if main form exists.  This function should be overriden by child class.
    /// </summary>
    /// <returns>True if form exists, otherwise false</returns>
    public virtual bool UIExists() {//Needs to stay non-static for overriding
      // Base answer is that no form exists, so callers get a safe "no UI" result unless a subclass
      // overrides it.
      return false;
    }
    /// <summary>
    /// Check to see if application is busy (firing triggers and caturing data).
    /// This function should be overriden by child class.
    /// </summary>
    /// <returns>True if application is still busy, otherwise false</returns>
    public virtual bool IsBusy() {//Needs to stay non-static for overriding
      // Base answer is never busy, so callers waiting on this return immediately unless a subclass
      // overrides it.
      return false;
    }
  }
}
