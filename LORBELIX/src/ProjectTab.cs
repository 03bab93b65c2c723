/*
 * Hosts a project view in which one state control at a time fills a panel, next to a 3D preview
 * and a scan list. Requests to switch state arrive through UI.ProjectControlChanged. SetControl
 * builds each requested IProjectState type once through reflection, caches it by type, asks the
 * current state to leave, then docks and enters the new one. Engine init, calibration and project
 * events all go to updateUI, which shows or hides the three areas from Project.projectID and the
 * last accepted scan-list flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Common;
using Common.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using CommonUI;

namespace LORBELIX
{
    public class ProjectTab : BaseTab
    {
		#region Member Properties
		/// <summary>
		/// Constructed state controls keyed by their type, so returning to a state reuses the same
		/// instance. Entries are never removed here, and clearing the panel does not dispose them.
		/// </summary>
		private readonly Dictionary< Type, UserControl > uiControls = new Dictionary< Type, UserControl >();
		private UserControl currentControl;
		/// <summary>
		/// Arguments of the last accepted switch. updateUI reads IsScanListVisible from it and
		/// treats null (no switch yet) as visible.
		/// </summary>
		private UI.ProjectControlEventArgs projectEventArgs;
		#region UI
		public ProjectCtrl projectCtrl;
		public D3DControl d3dControl;
		private IContainer components;
		private PanelControl uiPanel;
		#endregion /* UI */
		#endregion /* Member Properties */

		#region Constructors
        public ProjectTab()
        {
			// Initialize UI
			InitializeComponent();

			/*  - See UI/UI.cs */
			EngineHandler.EngineInit += UI_UIInit;
			EngineHandler.CalibrationUpdate += UI_CalibrationUpdate;
			EngineHandler.ProjectUpdate += UI_ProjectUpdate;
			UI.ProjectControlChanged += UI_ProjectControlChanged;
        }

		#region OnSuspendLayout
        public override void OnSuspendLayout()
        {
            // Leaves the active state with a null target and forgets it. A later SetControl for
            // the same type therefore re-enters the cached instance, passing null as the previous
            // type.
            if ( currentControl != null )
            {
                ( ( IProjectState ) currentControl ).OnLeaveState( null );
                currentControl = null;
            }

        }
		#endregion /* OnSuspendLayout */

		#region OnHandleDestroyed
		protected override void OnHandleDestroyed( EventArgs e )
		{
			base.OnHandleDestroyed( e );
		}
		#endregion /* OnHandleDestroyed */
		#endregion /* Constructors */

		#region Event Handlers
		#region UI_ProjectControlChanged
		private void UI_ProjectControlChanged( Type t, UI.ProjectControlEventArgs eventArgs )
        {
            // When SetControl refuses, Cancel reports that the switch did not happen. The stored
            // arguments and the scan-list visibility then stay unchanged. A refusal covers a
            // vetoed leave, a null or non-IProjectState type, or a failed construction.
            if ( SetControl( t ) )
            {
				projectEventArgs = eventArgs;
				// The scan list appears only when a project is active and the new state asks for
				// it.
				projectCtrl.Visible = !string.IsNullOrEmpty( Project.projectID ) && eventArgs.IsScanListVisible;
            }
            else
            {
                eventArgs.Cancel = true;
            }
        }
		#endregion /* UI_ProjectControlChanged */

		private bool SetControl( Type controlType )
		{
			// Leaving current
			if ( currentControl != null )
			{
				// Asking for the active type succeeds at once, without calling OnLeaveState or
				// OnEnterState.
				if ( currentControl.GetType() == controlType )
				{
					return true;
				}

				// The current state can veto the switch by returning false, and it stays visible
				// and current.
				if ( !( ( IProjectState ) currentControl).OnLeaveState( controlType ) )
				{
					return false;
				}
				// Hide UserControl as OnLeaveState can only be interrupted before any UI modications
				currentControl.Visible = false;
			}

			// Entering new
			if ( controlType == null )
			{
				return false;
			}
			// Check if Interface compliant
			if ( !typeof( IProjectState ).IsAssignableFrom( controlType ) )
			{
				return false;
			}

			// Dynamically instantiate UI controls
			try
			{
			if ( !uiControls.ContainsKey( controlType ) )
			{
				// Only a parameterless non-public instance constructor is looked up. A type that
				// has only a public one is not found and is reported as an error.
				ConstructorInfo defaultConstructor = controlType.GetConstructor(
					BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					Type.EmptyTypes,
					null );

				/* Constructor is internal/protected */
				if ( defaultConstructor == null )
				{
					return Report.Error("Internal ERROR: Internal constructor required.");
				}
				uiControls.Add( controlType, ( UserControl ) defaultConstructor.Invoke( Type.EmptyTypes ) );

			}
			}
			catch ( TargetInvocationException exp )
			{
				// Exceptions thrown inside the control's constructor arrive wrapped by Invoke, so
				// the inner message is reported.
				Report.Error( exp.InnerException.Message );
				return false;
			}
			catch ( Exception exp )
			{
				Report.Error( exp.Message );
				return false;
			}

			UserControl newControl = uiControls[ controlType ];
			// Invaild UI control
			if ( newControl == null )
			{
				return false;
			}
			// Is this Control already loaded
			if ( currentControl == newControl )
			{
				return true;
			}

			// Wipe components!
			uiPanel.Controls.Clear();
			uiPanel.Controls.Add( newControl );
			newControl.Visible = true;
			// After docking, the new state receives the previous state's type. That type is null
			// on first entry or after OnSuspendLayout.
			newControl.Dock = DockStyle.Fill;

			// Enter new control
			( ( IProjectState )newControl ).OnEnterState( currentControl != null ? currentControl.GetType() : null );
			// Save current control
			currentControl = newControl;

			return true;
		}
		#region UI_UIInit
		private void UI_UIInit( object sender, EventArgs e )
		{
			updateUI();
		}
		#endregion /* UI_UIInit */

		#region UI_CalibrationUpdate
		private void UI_CalibrationUpdate( EngineHandler.CalibrationEventState state, string _scannerID )
		{
			updateUI();
		}
		#endregion /* UI_CalibrationUpdate */

		#region UI_ProjectUpdate
		private void UI_ProjectUpdate( EngineHandler.ProjectEventState state, bool fullUpdate )
		{
			updateUI();
		}
		#endregion /* UI_ProjectUpdate */

		#endregion /* Event Handlers */

		#region Private Methods
		private void updateUI()
		{
			// With no project ID, all three areas are hidden whatever state is current.
			bool projectActive = !string.IsNullOrEmpty( Project.projectID );
			// Scanner 3D Preview
			d3dControl.Visible = projectActive;
			// Scanlist
			projectCtrl.Visible = projectActive && ( projectEventArgs == null || projectEventArgs.IsScanListVisible );
			// ProjectState UI
			uiPanel.Visible = projectActive;
		}
		#endregion /* Private Methods */



		#region Microsoft .NET autogenerated code - NO SOURCE EDITINGS ALLOWED
		#region UI Components
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Class Initializer
		/// <summary>
		/// Sizes, positions and docking come from the resource file through ApplyResources, not
		/// from code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectTab));
			this.uiPanel = new DevExpress.XtraEditors.PanelControl();
			this.d3dControl = new LORBELIX.D3DControl();
			this.projectCtrl = new LORBELIX.ProjectCtrl();
			((System.ComponentModel.ISupportInitialize)(this.uiPanel)).BeginInit();
			this.SuspendLayout();
			//
			// uiPanel
			//
			this.uiPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.uiPanel, "uiPanel");
			this.uiPanel.Name = "uiPanel";
			//
			// d3dControl
			//
			resources.ApplyResources(this.d3dControl, "d3dControl");
			this.d3dControl.Name = "d3dControl";
			//
			// projectCtrl
			//
			resources.ApplyResources(this.projectCtrl, "projectCtrl");
			this.projectCtrl.Name = "projectCtrl";
			//
			// ProjectTab
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.d3dControl);
			this.Controls.Add(this.projectCtrl);
			this.Controls.Add(this.uiPanel);
			this.Name = "ProjectTab";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.uiPanel)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion /* Class Initializer */
		#endregion /* UI Components */
		#endregion /* Microsoft .NET autogenerated code */
	}
}
