// Stand-in for DevExpress.Skins (DevExpress WinForms): one built-in plain skin whose elements are flat
// coloured shapes; registered skin assemblies are kept, not parsed (no skin renderer is rebuilt).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using DevExpress.Utils.Drawing;

namespace DevExpress.Skins
{
    public interface ISkinProvider { string SkinName { get; } }
    public enum SkinProductId { Common, Editors, Bars, Ribbon, Docking, Form, Grid, Tab }

    /// <summary>The image of an element: ImageCount frames of one size, each drawn in its own colour.</summary>
    public partial class SkinImage
    {
        public SkinImage(Size size, params Color[] colors) { Size = size; Colors = colors; }
        public Size Size { get; }
        public Color[] Colors { get; }
        public int ImageCount { get { return Colors.Length; } }
        public Rectangle GetImageBounds(int index) { return new Rectangle(new Point(0, index * Size.Height), Size); }
    }

    public partial class SkinElement
    {
        public SkinElement(string name, SkinImage image, Color border) { ElementName = name; Image = image; BorderColor = border; }
        public string ElementName { get; }
        public SkinImage Image { get; }
        public Color BorderColor { get; }
        public Size Size { get { return Image.Size; } }
    }

    public partial class SkinProperties : Dictionary<string, object>
    {
        public int GetInteger(string name) { object v; return TryGetValue(name, out v) ? Convert.ToInt32(v) : 0; }
    }

    public partial class Skin
    {
        readonly Dictionary<string, SkinElement> elements = new Dictionary<string, SkinElement>();
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public SkinProperties Properties { get; } = new SkinProperties();
        public SkinElement this[string name]
        {
            get { SkinElement e; return name != null && elements.TryGetValue(name, out e) ? e : null; }
            set { elements[name] = value; }
        }
    }

    public partial class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        readonly Dictionary<SkinProductId, Skin> skins = new Dictionary<SkinProductId, Skin>();
        public List<Assembly> RegisteredAssemblies { get; } = new List<Assembly>();

        SkinManager()
        {
            Skin editors = new Skin("Plain");
            Size thumb = new Size(11, 19);
            Color[] thumbColors = { SystemColors.ControlLight, SystemColors.ControlLightLight, SystemColors.ControlDark, SystemColors.ControlDark };
            editors[EditorsSkins.SkinTrackBarTrack] = new SkinElement(EditorsSkins.SkinTrackBarTrack, new SkinImage(new Size(5, 4), SystemColors.ControlDark, SystemColors.Highlight), SystemColors.ControlDarkDark);
            editors[EditorsSkins.SkinTrackBarThumb] = new SkinElement(EditorsSkins.SkinTrackBarThumb, new SkinImage(thumb, thumbColors), SystemColors.ControlDarkDark);
            editors[EditorsSkins.SkinRangeTrackBarLeftThumb] = new SkinElement(EditorsSkins.SkinRangeTrackBarLeftThumb, new SkinImage(thumb, thumbColors), SystemColors.ControlDarkDark);
            editors[EditorsSkins.SkinRangeTrackBarRightThumb] = new SkinElement(EditorsSkins.SkinRangeTrackBarRightThumb, new SkinImage(thumb, thumbColors), SystemColors.ControlDarkDark);
            editors.Properties["ZoomButtonIndent"] = thumb.Width;
            skins[SkinProductId.Editors] = editors;
        }

        /// <summary>
        /// The provider is ignored in this stub: each product gets one skin named Plain, created on
        /// its first request. DevExpress instead picks the skin named by the provider's SkinName.
        /// </summary>
        public Skin GetSkin(SkinProductId product, ISkinProvider provider)
        {
            Skin s;
            if (!skins.TryGetValue(product, out s)) skins[product] = s = new Skin("Plain");
            return s;
        }

        public Skin GetSkin(SkinProductId product) { return GetSkin(product, null); }

        /// <summary>Keeps a skin assembly; its skins are not read.</summary>
        public void RegisterAssembly(Assembly assembly)
        {
            if (assembly == null) throw new ArgumentNullException("assembly");
            if (!RegisteredAssemblies.Contains(assembly)) RegisteredAssemblies.Add(assembly);
        }

    }

    public static partial class EditorsSkins
    {
        public const string SkinTrackBarTrack = "TrackBarTrack";
        public const string SkinTrackBarThumb = "TrackBarThumb";
        public const string SkinRangeTrackBarLeftThumb = "RangeTrackBarLeftThumb";
        public const string SkinRangeTrackBarRightThumb = "RangeTrackBarRightThumb";
        public static Skin GetSkin(ISkinProvider provider) { return SkinManager.Default.GetSkin(SkinProductId.Editors, provider); }
    }

    public partial class SkinElementInfo : ObjectInfoArgs
    {
        public SkinElementInfo(SkinElement element) : this(element, Rectangle.Empty) { }
        public SkinElementInfo(SkinElement element, Rectangle bounds) { Element = element; Bounds = bounds; }
        public SkinElement Element { get; set; }
        /// <summary>Frame to draw; -1 lets the state choose it.</summary>
        public int ImageIndex { get; set; }
    }

    /// <summary>Fills an element's bounds with the colour of its frame (or of its state) and draws its border.</summary>
    public partial class SkinElementPainter : ObjectPainter
    {
        public static SkinElementPainter Default { get; } = new SkinElementPainter();

        public override void DrawObject(ObjectInfoArgs e)
        {
            var info = e as SkinElementInfo;
            if (info?.Element == null || info.Bounds.Width <= 0 || info.Bounds.Height <= 0) return;
            Color[] colors = info.Element.Image.Colors;
            int index = info.ImageIndex >= 0 ? info.ImageIndex
                : (info.State & ObjectState.Disabled) != 0 ? 3 : (info.State & ObjectState.Pressed) != 0 ? 2 : (info.State & ObjectState.Hot) != 0 ? 1 : 0;
            Rectangle r = info.Bounds;
            info.Cache.FillRectangle(colors[Math.Min(index, colors.Length - 1)], r);
            r.Width--; r.Height--;
            info.Cache.DrawRectangle(info.Element.BorderColor, r);
        }
    }
}
