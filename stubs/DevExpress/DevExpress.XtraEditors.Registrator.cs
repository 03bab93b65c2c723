// Stand-in for DevExpress.XtraEditors.Registrator (DevExpress WinForms): the table that ties an editor name to
// its control, repository item, view info and painter; editors create their parts from it.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; }
    }

    public partial class EditorClassInfo
    {
        /// <summary>
        /// designTimeVisible is ignored in this stub, while the DevExpress class keeps it.
        /// </summary>
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image)
        {
            Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter; Image = image;
        }
        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }
        public Type ViewInfoType { get; }
        public BaseEditPainter Painter { get; }
        public Image Image { get; }
        public RepositoryItem CreateRepositoryItem() { return (RepositoryItem)Activator.CreateInstance(PropertiesType, true); }
        public BaseEditViewInfo CreateViewInfo(RepositoryItem item) { return (BaseEditViewInfo)Activator.CreateInstance(ViewInfoType, item); }
    }

    /// <summary>Editors by name; adding a name again replaces the earlier entry.</summary>
    public partial class EditorClassInfoCollection
    {
        readonly Dictionary<string, EditorClassInfo> items = new Dictionary<string, EditorClassInfo>();
        public void Add(EditorClassInfo info) { items[info.Name] = info; }
        public EditorClassInfo this[string name] { get { EditorClassInfo i; return items.TryGetValue(name, out i) ? i : null; } }
        public int Count { get { return items.Count; } }
    }

    public partial class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();
        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();

        /// <summary>
        /// Only the two track bars are registered at start in this stub, while DevExpress fills
        /// Default with all its standard editors.
        /// </summary>
        EditorRegistrationInfo()
        {
            Editors.Add(new EditorClassInfo("TrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemTrackBar), typeof(TrackBarViewInfo), new TrackBarPainter(), true, null));
            Editors.Add(new EditorClassInfo("RangeTrackBarControl", typeof(RangeTrackBarControl), typeof(RepositoryItemRangeTrackBar), typeof(RangeTrackBarViewInfo), new RangeTrackBarPainter(), true, null));
        }
    }
}
