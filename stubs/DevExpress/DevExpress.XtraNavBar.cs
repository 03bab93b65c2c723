// Stand-in for DevExpress.XtraNavBar (DevExpress WinForms): a bar of groups, each a caption button over its control
// container; a click on the caption expands or collapses the group and raises GroupExpanded or GroupCollapsed.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, ControlContainer }

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; }
    }
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    public partial class NavBarGroupControlContainer : Panel { }

    public partial class NavBarGroup : Component
    {
        internal readonly Button Header = new Button { Dock = DockStyle.Top, FlatStyle = FlatStyle.Flat, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        internal NavBarControl NavBar;
        NavBarGroupControlContainer container;
        bool expanded;
        int clientHeight = 100;
        public NavBarGroup() { Header.Click += (s, e) => Expanded = !Expanded; }
        public string Caption { get { return Header.Text; } set { Header.Text = value; } }
        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public NavBarGroupControlContainer ControlContainer { get { return container; } set { container = value; NavBar?.AddGroup(this); } }
        public int GroupClientHeight { get { return clientHeight; } set { clientHeight = value; if (container != null) container.Height = value; } }
        public NavBarGroupStyle GroupStyle { get; set; }
        public bool NavigationPaneVisible { get; set; } = true;
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (ControlContainer != null) ControlContainer.Visible = value;
                NavBar?.OnGroupExpandedChanged(this);
            }
        }
    }

    public partial class NavPaneOptions
    {
        public int ExpandedWidth { get; set; }
        public bool ShowOverflowButton { get; set; } = true;
        public bool ShowOverflowPanel { get; set; } = true;
        public bool ShowSplitter { get; set; } = true;
    }

    public partial class NavBarGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl owner;
        internal NavBarGroupCollection(NavBarControl owner) { this.owner = owner; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        protected override void InsertItem(int index, NavBarGroup group) { base.InsertItem(index, group); owner.AddGroup(group); }
    }

    public partial class NavBarControl : Panel, ISupportInitialize
    {
        public NavBarControl() { Groups = new NavBarGroupCollection(this); }
        public NavBarGroupCollection Groups { get; }
        public NavBarGroup ActiveGroup { get; set; }
        public NavPaneOptions OptionsNavPane { get; } = new NavPaneOptions();
        public event NavBarGroupEventHandler GroupExpanded;
        public event NavBarGroupEventHandler GroupCollapsed;

        internal void AddGroup(NavBarGroup group)
        {
            group.NavBar = this;
            if (group.ControlContainer != null)
            {
                group.ControlContainer.Dock = DockStyle.Top;
                group.ControlContainer.Height = group.GroupClientHeight;
                group.ControlContainer.Visible = group.Expanded;
                Controls.Add(group.ControlContainer);
                group.ControlContainer.BringToFront();
            }
            Controls.Add(group.Header);
            group.Header.SendToBack();
        }

        internal void OnGroupExpandedChanged(NavBarGroup group)
        {
            (group.Expanded ? GroupExpanded : GroupCollapsed)?.Invoke(this, new NavBarGroupEventArgs(group));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
