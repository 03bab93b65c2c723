/*
 * Repository item for a range trackbar with plus and minus zoom buttons. It registers the editor
 * under the name "BroadRangeTrackBar" together with its editor, view info and painter types. The
 * static constructor creates the event keys and then registers, so first use of the type registers
 * it. Each direct call to Register adds another entry. The buttons are created lazily through
 * virtual factory methods, and the Raise methods look up handlers in Events by key and return when
 * none is attached.
 */
namespace CommonUI
{
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Registrator;
    using DevExpress.XtraEditors.Repository;
    using System.ComponentModel;

    /// <summary>
    /// Range trackbar with integrated zoom buttons...
    /// </summary>
    [UserRepositoryItem("Register"), System.ComponentModel.DesignerCategory("None")]
    public class RepositoryItemBroadRangeTrackBar : RepositoryItemRangeTrackBar
    {
        /// <summary>
        /// Shared by EditorTypeName and Register so that the item and its registry entry use the
        /// same name.
        /// </summary>
        internal const string EditorName = "BroadRangeTrackBar";
        private EditorButton zoomInButton;
        private EditorButton zoomOutButton;
        /// <summary>
        /// Keys into the inherited Events list, one per event, assigned in the static constructor.
        /// </summary>
        private static readonly object buttonPressed;
        private static readonly object buttonClick;
        private static readonly object thumbChanged;

        public delegate void ThumbChangedEventHandler(BroadRangeHitTest thumb);

        /// <summary>
        /// Editor name...
        /// </summary>
        public override string EditorTypeName
        {
            get { return EditorName; }
        }

        /// <summary>
        /// Register method...
        /// </summary>
        public static void Register() 
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(EditorName, 
                typeof(BroadRangeTrackBar), 
                typeof(RepositoryItemBroadRangeTrackBar), 
                typeof(BroadRangeViewInfo), 
                new BroadRangePainter(), true, null));			}

        /// <summary>
        /// The keys are created before Register, so they exist before any instance can attach
        /// handlers.
        /// </summary>
        static RepositoryItemBroadRangeTrackBar()
        {
            RepositoryItemBroadRangeTrackBar.buttonPressed = new object();
            RepositoryItemBroadRangeTrackBar.buttonClick = new object();
            RepositoryItemBroadRangeTrackBar.thumbChanged = new object();
            RepositoryItemBroadRangeTrackBar.Register();
            }

        [Category("Events"), Description("Occurs when an edit button is pressed within a button editor.")]
        public event ButtonPressedEventHandler ButtonPressed
        {
            add { this.Events.AddHandler(buttonPressed, value); }
            remove { this.Events.RemoveHandler(buttonPressed, value); }
        }

        [Category("Events"), Description("Occurs when an editor button is clicked.")]
        public event ButtonPressedEventHandler ButtonClick
        {
            add { this.Events.AddHandler(buttonClick, value); }
            remove { this.Events.RemoveHandler(buttonClick, value); }
        }

        [Category("Events"), Description("Occurs when the selected thumb changed.")]
        public event ThumbChangedEventHandler ThumbChanged
        {
            add { this.Events.AddHandler(thumbChanged, value); }
            remove { this.Events.RemoveHandler(thumbChanged, value); }
        }

        /// <summary>
        /// Re-exposes the base SmallChange so it is shown and serialized in the designer; reads and
        /// writes go straight to the base.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), EditorBrowsable(EditorBrowsableState.Always)]
        public new int SmallChange
        {
            get { return base.SmallChange; }
            set { base.SmallChange = value; }
        }

        protected internal EditorButton ZoomInButton
        {
            get
            {
                // Created on first access and reused after that; ZoomOutButton works the same way.
                if (zoomInButton == null)
                {
                    zoomInButton = CreateZoomInButton();
                }
                return zoomInButton;
            }
        }

        protected internal EditorButton ZoomOutButton
        {
            get
            {
                if (zoomOutButton == null)
                {
                    zoomOutButton = CreateZoomOutButton();
                }
                return zoomOutButton;
            }
        }

        /// <summary>
        /// A subclass can override this to supply another button; the default is the predefined
        /// Plus button.
        /// </summary>
        protected virtual EditorButton CreateZoomInButton()
        {
            return new EditorButton(ButtonPredefines.Plus);
        }

        protected virtual EditorButton CreateZoomOutButton()
        {
            return new EditorButton(ButtonPredefines.Minus);
        }

        protected internal virtual void RaiseButtonPressed(ButtonPressedEventArgs e)
        {
            ButtonPressedEventHandler handler = (ButtonPressedEventHandler)this.Events[buttonPressed];
            if (handler == null) return;
            handler(this.GetEventSender(), e);
            }

        protected internal virtual void RaiseButtonClick(ButtonPressedEventArgs e)
        {
            ButtonPressedEventHandler handler = (ButtonPressedEventHandler)this.Events[buttonClick];
            if (handler == null) return;
            handler(this.GetEventSender(), e);
            }

        protected internal virtual void RaiseThumbChanged(BroadRangeHitTest thumb)
        {
            ThumbChangedEventHandler handler = (ThumbChangedEventHandler)this.Events[thumbChanged];
            if (handler == null) return;
            // Unlike the button events, this handler gets only the thumb and no sender.
            handler(thumb);
            }
        }
}
