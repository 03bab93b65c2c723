/*
 * Declares attribute classes that attach text or markers to code elements, mostly methods.
 * ApplicationTracker checks ProfileOnlyAttribute by reflection. The others only store strings and
 * return them from ToString. DescriptionAttribute and CategoryAttribute share names with
 * System.ComponentModel types. Inside namespace Common, C# name lookup finds these classes before
 * any imported ones.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Common {
  [AttributeUsage(AttributeTargets.Method)]
  public class RegisterScriptMethod : Attribute {
    public override string ToString() {
      return "Register Script Method";
    }
  }

  [AttributeUsage(AttributeTargets.Method)]
  public class ProfileOnlyAttribute : Attribute {
    public override string ToString() {
      return "Profile Only Attribute";
    }
  }

  /// <summary>
  /// Holds information about a given enum value.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true), Localizable(false)]
  public class DescriptionAttribute : Attribute {
    public string Value { get; private set; }

    public DescriptionAttribute(string s) {
      this.Value = s;
    }
    public override string ToString() {
      return this.Value;
    }
  }

  /// <summary>
  /// Holds information about a variable's category
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true), Localizable(false)]
  public class CategoryAttribute : Attribute {
    public string Value { get; private set; }

    public CategoryAttribute(string s) {
      this.Value = s;
    }
    public override string ToString() {
      return this.Value;
    }
  }

  /// <summary>
  /// Holds information about a methods parameters
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true), Localizable(false)]
  public class ParameterAttribute : Attribute {
    public string Name { get; private set; }
    public string Description { get; private set; }
    public string Example { get; private set; }

    /// <summary>
    /// All three values are stored as given, with no check for null or empty.
    /// </summary>
    public ParameterAttribute(string paramName, string paramDesc, string paramExample) {
      this.Name = paramName;
      this.Description = paramDesc;
      this.Example = paramExample;
    }
    public override string ToString() {
      return this.Name + " - " + Description;
    }
  }

  /// <summary>
  /// Holds inforamtion about the return types
  /// </summary>
  [AttributeUsage(AttributeTargets.Method), Localizable(false)]
  public class ReturnsAttribute : Attribute {
    public string Value { get; private set; }

    public ReturnsAttribute(string s) {
      this.Value = s;
    }
    public override string ToString() {
      return this.Value;
    }
  }
}
