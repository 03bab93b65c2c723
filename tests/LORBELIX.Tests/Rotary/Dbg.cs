using System; using System.IO; using System.Reflection; using Xunit; using Xunit.Abstractions; using Common; using Common.Resources;
namespace LORBELIX.Tests.Rotary { [Collection("Rotary")] public class Dbg { readonly ITestOutputHelper o; public Dbg(ITestOutputHelper o){this.o=o;}
 [Fact] public void D() { try { 
  var path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Dbg).Assembly.Location), "..", "..", "..", "bin", "Rotary Modules")); o.WriteLine(path);
  global::Common.Properties.Settings.Default.Global_RotaryDriver = Messages.RotaryDriver_CX;
  o.WriteLine(global::Common.Properties.Settings.Default.Global_RotaryDriver + "|" + Messages.RotaryDriver_AutoDetect);
  foreach (string dir in Directory.GetDirectories(path)) { o.WriteLine(dir); 
     string sel = global::Common.Properties.Settings.Default.Global_RotaryDriver;
     o.WriteLine((!dir.Contains("Rotary") || (!sel.Equals("None") && (sel.Equals(Messages.RotaryDriver_AutoDetect) || dir.Contains(sel)))).ToString()); }
  o.WriteLine("init " + PluginManagerRotary.Init(path) + " " + PluginManagerRotary.GetPluginList().Count);
  } catch (Exception e) { o.WriteLine(e.ToString()); Assert.True(false); } } } }
