/*
 * Static event hub through which engine components raise notifications to subscribers without
 * referencing each other. Init must run first on the UI thread: it captures that thread and its
 * synchronization context in shared static fields. Most Call* methods then go through
 * InvokeIfRequired, so handlers run on the captured main thread and a worker-thread caller blocks
 * until they finish. The engine init and shutdown, scan, hand-scan and capture raisers instead
 * call handlers directly on whatever thread raised them. Every raiser copies the event to a local
 * before the null check, so an unsubscription between check and call cannot cause a null
 * invocation.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using System.Drawing;
using System.Windows.Forms;
using System.Threading;



namespace Common
{
    public static class EngineHandler
    {
        /// <summary>
        /// Null until Init runs; every marshaling path asserts it has been set before using it.
        /// </summary>
        public static SynchronizationContext SyncContext = null;
        /// <summary>
        /// Thread that called Init; InvokeRequired compares the current thread against this one.
        /// </summary>
        public static Thread MainThread = null;
        public static bool InvokeRequired
        {
            // True on any thread other than the one that ran Init. The assert ties this check to
            // Init having run, since before that MainThread is also null.
            get
            {
                Report.Assert(SyncContext != null);
                return Thread.CurrentThread != MainThread;
            }
        }

        public static void Init()
        {
            // Creating a WinForms control makes WinForms install its synchronization context on
            // the current thread, so SynchronizationContext.Current is non-null on the next line.
            // Init must therefore be called on the thread that will run the message loop.
            Form f = new Form(); // ensure that we have a sync context (subscription to events from the function calls happening in other threads)
            SyncContext = SynchronizationContext.Current;
            MainThread = Thread.CurrentThread;
            // The form exists only to trigger that installation; the captured context reference is
            // kept in SyncContext.
            f.Dispose();
        }

        public static void Invoke(Action a)
        {
            Report.Assert(SyncContext != null);
            // Send blocks the caller until the main thread's message loop has run the delegate. If
            // the main thread is itself waiting on this caller, neither can proceed.
            SyncContext.Send(delegate { a(); }, null);
        }

        public static void BeginInvoke(Action a)
        {
            Report.Assert(SyncContext != null);
            // Post queues the delegate and returns at once, so the caller cannot rely on it having
            // run, or see its result.
            SyncContext.Post(delegate { a(); }, null);
        }

        public static T Invoke<T>(Func<T> f)
        {
            Report.Assert(SyncContext != null);
            // ret is captured by the closure. Because Send is synchronous, the assignment inside
            // the delegate has completed before ret is returned.
            T ret = default(T);
            SyncContext.Send(delegate { ret = f(); }, null);
            return ret;
        }

        public static void InvokeIfRequired(Action action)
        {
            // On the main thread the action runs inline, with no queueing or reentrancy through
            // the message loop. On any other thread it goes through the blocking Send path.
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
               
        #region Engine Init and Shutdown 

        // Init Event
        public static event EventHandler EngineInit;

        // Shutdown event
        public static event EventHandler EngineShutdown;

        // Init
        public static void CallEngineInit()
        {
            // Raised directly on the calling thread with a null sender. Handlers that touch UI
            // must marshal the work themselves.
            EventHandler handler = EngineInit;
            if (handler != null)
            {
                handler(null, new EventArgs());
            }
        }

        // Shutdown
        public static void CallEngineShutDown()
        {
            // Same as CallEngineInit: direct call on the caller's thread, null sender, no
            // marshaling.
            EventHandler handler = EngineShutdown;
            if (handler != null)
            {
                handler(null, new EventArgs());
            }
        }

        #endregion

        #region Project 

        // Names in capitals and NEW, eUpdateScanSelection, Thumbnail are the names other parts
        // use for the same events.
        public enum ProjectEventState
        {
            /// <summary>
            /// Aliases below reuse these values, so NEW equals Created and a switch cannot list
            /// both. Handlers cannot tell which name the raiser used.
            /// </summary>
            Closed,
            Created,
            Deleted,
            Loaded,
            MeshModified,
            Saved,
            Selection,
            NewScanAligned,
            MeshLoaded,
            MeshUnloaded,
            Modified, LOAD, UPDATED_THUMBNAIL, AlignmentInvalidated, AllGroupsDisplayed, DeleteMarkGroup,
            FILTER_MESH, FINALIZE, Group, InvertNormal, NewMark, RebuildGroups, Scanning, TRANSFORM,
            UI_UPDATE, Vertices,
            CLOSED = Closed, NEW = Created, DELETED = Deleted, LOADED = Loaded, SAVED = Saved,
            eUpdateScanSelection = Selection, Thumbnail = UPDATED_THUMBNAIL,
        }

        /// <summary>
        /// fullUpdate is computed by CallProjectUpdate, not chosen by the raiser.
        /// </summary>
        public delegate void ProjectEventHandler(ProjectEventState state, bool fullUpdate);
        public static event ProjectEventHandler ProjectUpdate;

        // Function to put into your subscribing Update
        public static void CallProjectUpdate()
        {
            // MeshModified is not among the full-update states, so this overload always delivers
            // fullUpdate false.
            CallProjectUpdate(ProjectEventState.MeshModified);
        }

        // used to call an update event
        public static void CallProjectUpdate(ProjectEventState state)
        {
            // The snapshot taken here is what runs later. A subscriber added after this point but
            // before a marshaled call executes is not invoked for this event.
            ProjectEventHandler tmp = ProjectUpdate;
            if(tmp == null) return;    
            // Only the four lifecycle states request a full update. Their aliases share values, so
            // CallProjectUpdate(ProjectEventState.NEW) yields fullUpdate true, while Saved or
            // Selection yields false.
            bool fullUpdate = (state == ProjectEventState.Closed || state == ProjectEventState.Created || state == ProjectEventState.Deleted || state == ProjectEventState.Loaded);
            InvokeIfRequired(() => tmp(state, fullUpdate));
        }

        #endregion

        #region Scanner Calibration Events

        // Flags: callers combine states, e.g. Updated | Scanner. Delete, Calibrated and
        // CalibrationComplete/CalibrationFinished are the names other parts use for the same events.
        [Flags]
        public enum CalibrationEventState : long
        {
            /// <summary>
            /// Each member from AddedScanner to eUpdateScannerCalibration occupies its own bit, 0
            /// through 46, which is why the underlying type is long: bits 31 to 46 do not fit in an
            /// int. A combined value such as Updated | Scanner is (1L &lt;&lt; 44) | (1L &lt;&lt;
            /// 40), so handlers should test bits with &amp; or HasFlag, not with ==.
            /// </summary>
            AddedScanner = 1L << 0, RemovedScanner = 1L << 1, RenamedScanner = 1L << 2,
            CalibratedScanner = 1L << 3, RotaryChanged = 1L << 4, ModifiedAll = 1L << 5,
            ModifiedStatus = 1L << 6, ToggleTexture = 1L << 7, SelectedScannerChanged = 1L << 8,
            Aborted = 1L << 9, ApplyingNetworkSettings = 1L << 10, BEFORE = 1L << 11,
            CALIBRATION_ROTARY_COMPLETE = 1L << 12, CALIBRATION_STATE_CHANGED = 1L << 13,
            CalibrationTabChanged = 1L << 14, Cancelled = 1L << 15, ChecksComplete = 1L << 16,
            Completed = 1L << 17, Connected = 1L << 18, DATA_CONNECT = 1L << 19, Deleted = 1L << 20,
            Disconnected = 1L << 21, EXPORTED = 1L << 22, End = 1L << 23, Failed = 1L << 24,
            Finished = 1L << 25, GeomteryUpdated = 1L << 26, ImagesUpdated = 1L << 27, Imported = 1L << 28,
            LensImagesDeleted = 1L << 29, Modified = 1L << 30, NEW_CALIB_DATA = 1L << 31,
            PluginHotSwap = 1L << 32, PointsStateChanged = 1L << 33, PostRemove = 1L << 34,
            ROW_UPDATE = 1L << 35, RefreshHealthInfo = 1L << 36, RefreshNetworkInfo = 1L << 37,
            Removed = 1L << 38, Renamed = 1L << 39, Scanner = 1L << 40, ScannerIncompatible = 1L << 41,
            ScannersRemoved = 1L << 42, Started = 1L << 43, Updated = 1L << 44, Upgrading = 1L << 45,
            eUpdateScannerCalibration = 1L << 46,
            /// <summary>
            /// These aliases add no bits. Delete is bit 20 like Deleted, and the three calibration
            /// names are all bit 3, so raising Calibrated is indistinguishable from
            /// CalibratedScanner.
            /// </summary>
            Delete = Deleted, Calibrated = CalibratedScanner, CalibrationComplete = CalibratedScanner, CalibrationFinished = CalibratedScanner,
        }

        /// <summary>
        /// scannerID is null when raised through the single-argument overload.
        /// </summary>
        public delegate void CalibrationEventHandler(CalibrationEventState state, string scannerID);
        public static event CalibrationEventHandler CalibrationUpdate;

        public static void CallCalibrationUpdate(CalibrationEventState state)
        {
            // A null scannerID marks an event not tied to one scanner; handlers must accept null
            // here.
            CallCalibrationUpdate(state, null);
        }

        public static void CallCalibrationUpdate(CalibrationEventState state, string scannerID)
        {
            CalibrationEventHandler tmp = CalibrationUpdate;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp(state, scannerID));
        }

        #endregion

        #region Engine Pulse Trigger

        public delegate void TriggerEventHandler();
        public static event TriggerEventHandler EngineTrigger;

        /// <summary>
        /// Guards CallEngineTrigger only; no other raiser takes it.
        /// </summary>
        private static readonly object TriggerLock = new object();
        public static void CallEngineTrigger()
        {
            // TryEnter does not wait. If another thread is inside the block, this trigger is
            // dropped rather than queued, so pulses arriving while handlers run are lost.
            if (!Monitor.TryEnter(TriggerLock)) {
                return;
            }
            try {
                TriggerEventHandler tmp = EngineTrigger;
                if (tmp == null) return;
                // Because this marshals with the blocking Send, the lock stays held until the main
                // thread finishes every handler. Monitor is reentrant, so a handler on the
                // lock-holding thread that raises the trigger again re-enters instead of being
                // dropped.
                InvokeIfRequired(() => tmp());
            } finally {
                // Releasing in finally keeps the trigger usable after a handler throws. Without
                // it, every later call would fail TryEnter and silently do nothing.
                Monitor.Exit(TriggerLock);
            }
            
        }

        #endregion

        #region Video 

        public delegate void VideoChangedEventHandler(string scannerID);
        public static event VideoChangedEventHandler VideoChanged;
        public static void CallVideoChanged(string scannerID)
        {
            VideoChangedEventHandler tmp = VideoChanged;
            if(tmp == null) return;
            // The same scannerID string is handed to every subscriber of VideoChanged on the main
            // thread.
            InvokeIfRequired(() => tmp(scannerID));
        }

        #endregion                

        #region Scanner Events 

		#region Connection Related Scanner Events

		public delegate void ScannerEventHandler(string scannerID);
        public static event ScannerEventHandler ScannerConnectionChanged;
        public static void CallScannerConnectionChanged(string scannerID)
        {
            ScannerEventHandler tmp = ScannerConnectionChanged;
            if(tmp == null) return;
            // Marshaled like the other scanner events, so a worker thread reporting a connection
            // change waits for all UI handlers.
            InvokeIfRequired(() => tmp(scannerID));
        }

        #endregion 

		// Scanner Setting PreChange
		public static event ScannerEventHandler ScannerPreSettingChange;
        /// <summary>
        /// Intended to be raised before the change it announces, so subscribers can act while the
        /// old settings still hold.
        /// </summary>
        public static void CallScannerPreSettingChange(string scannerID)
        {
            ScannerEventHandler tmp = ScannerPreSettingChange;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp(scannerID));
        }

		// Scanner Setting Change
		public static event ScannerEventHandler ScannerSettingChanged;
        public static void CallScannerSettingChanged(string scannerID)
        {
            ScannerEventHandler tmp = ScannerSettingChanged;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp(scannerID));
        }

		// New Scanner
		public delegate void NewScannerEventHandler();
        public static event NewScannerEventHandler NewScanner;
        public static void CallNewScanner()
        {
            NewScannerEventHandler tmp = NewScanner;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

        #endregion 
        
        #region Warnings and Exceptions related Events  

        public delegate void DimEventHandler();
        public static event DimEventHandler DimTriggered;
        public static void CallDimTriggered()
        {
            DimEventHandler tmp = DimTriggered;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

       #endregion 
       
        #region Scanner Events (INACTIVE) 

        public delegate void JobStartedEventHandler();
        public static event JobStartedEventHandler JobStarted;
        public static void CallJobStarted()
        {
            JobStartedEventHandler tmp = JobStarted;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

        public delegate void JobEndedEventHandler();
        public static event JobEndedEventHandler JobEnded;
        public static void CallJobEnded()
        {
            JobEndedEventHandler tmp= JobEnded;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

        public static event ScannerEventHandler ScanStarted;
        public static void CallScanStarted(string scannerID)
        {
            // Unlike most raisers above, this calls handlers synchronously on the caller's thread
            // with no marshaling, so handlers that update UI must marshal themselves.
            ScannerEventHandler handler = ScanStarted;
            if (handler != null)
            {
                handler(scannerID);
            }
        }

        public static event ScannerEventHandler ScanEnd;
        public static void CallScanEnd(string scannerID)
        {
            ScannerEventHandler handler = ScanEnd;
            if (handler != null)
            {
                handler(scannerID);
            }
        }

        #endregion 

        #region HandScan Events

        public delegate void HandScanEventHandler();
        public static event HandScanEventHandler TriggerScanStart;
        public static void CallTriggerScanStart()
        {
            // All hand-scan raisers in this region invoke handlers directly on the raising thread,
            // in subscription order, and do not use the synchronization context.
            HandScanEventHandler handler = TriggerScanStart;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler TriggerScanEnd;
        public static void CallTriggerScanEnd()
        {
            HandScanEventHandler handler = TriggerScanEnd;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler HandScanStarted;
        public static void CallHandScanStarted()
        {
            HandScanEventHandler handler = HandScanStarted;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler HandScanEnd;
        public static void CallHandScanEnd()
        {
            HandScanEventHandler handler = HandScanEnd;
            if (handler != null)
            {
                handler();
            }
        }

        public delegate void HandScanRemovePreviewEventHandler();
        public static event HandScanRemovePreviewEventHandler HandScanRemovePreviewEvent;
        public static void CallHandScanRemovePreviewEvent()
        {
            HandScanRemovePreviewEventHandler handler = HandScanRemovePreviewEvent;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler HandScanPause;
        public static void CallHandScanPause()
        {
            HandScanEventHandler handler = HandScanPause;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler HandScanResume;
        public static void CallHandScanResume()
        {
            HandScanEventHandler handler = HandScanResume;
            if (handler != null)
            {
                handler();
            }
        }

        public static event HandScanEventHandler HandScanRemoved;
        public static void CallHandScanRemoved()
        {
            HandScanEventHandler handler = HandScanRemoved;
            if (handler != null)
            {
                handler();
            }
        }

        public delegate void HandScanAlignEventHandler(bool status);
        public static event HandScanAlignEventHandler HandScanAlignEvent;
        public static void CallHandScanAlignEvent(bool status)
        {
            HandScanAlignEventHandler handler = HandScanAlignEvent;
            if (handler != null)
            {
                handler(status);
            }
        }

        public delegate void HandScanModeChangedEventHandler(bool status);
        public static event HandScanModeChangedEventHandler HandScanModeChangedEvent;
        public static void CallHandScanModeChangedEvent(bool status)
        {
            HandScanModeChangedEventHandler handler = HandScanModeChangedEvent;
            if (handler != null)
            {
                handler(status);
            }
        }

        public delegate void HandScanZDepthSetEventHandler(float zNear, float zFar);
        public static event HandScanZDepthSetEventHandler HandScanZDepthSetEvent;
        public static void CallHandScanZDepthSetEvent(float zNear, float zFar)
        {
            // zNear and zFar are forwarded as given; no ordering or range check happens here.
            HandScanZDepthSetEventHandler handler = HandScanZDepthSetEvent;
            if (handler != null)
            {
                handler(zNear, zFar);
            }
        }

        public delegate void HandScanCutplaneSetEventHandler(float[] normal, float distance);
        public static event HandScanCutplaneSetEventHandler HandScanCutplaneSetEvent;
        /// <summary>
        /// The normal array is passed by reference to every handler, so a handler that modifies it
        /// changes what later handlers and the caller see.
        /// </summary>
        public static void CallHandScanCutplaneSetEvent(float[] normal, float distance)
        {
            HandScanCutplaneSetEventHandler handler = HandScanCutplaneSetEvent;
            if (handler != null)
            {
                handler(normal, distance);
            }
        }

        #endregion

        #region Capture Completed Event (INACTIVE)

        public static event ScannerEventHandler CaptureCompleted;
        public static void CallCaptureCompleted(string scannerID)
        {
            // Direct call on the raising thread, like the scan start and end events.
            ScannerEventHandler handler = CaptureCompleted;
            if (handler != null)
            {
                handler(scannerID);
            }
        }

        #endregion

        #region GUI events

        public delegate void UI_RecenterEventHandler();
        public static event UI_RecenterEventHandler UI_Recenter;
        public static void CallUI_Recenter()
        {
            UI_RecenterEventHandler tmp = UI_Recenter;
            if(tmp == null) return;
            // Runs on the main thread; a background caller waits until recentering handlers
            // return.
            InvokeIfRequired(() => tmp());
        }

        public delegate void UI_InvertSelectionEventHandler();
        public static event UI_InvertSelectionEventHandler UI_InvertSelection;
        public static void CallUI_InvertSelection()
        {
            UI_InvertSelectionEventHandler tmp = UI_InvertSelection;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

        public delegate void UI_D3DControlResizHandler();
        public static event UI_D3DControlResizHandler UI_D3DControlResized;
        public static void CallUI_D3DControlResized()
        {
            // Marshaled like the other GUI events, so resize handlers always run on the main
            // thread.
            UI_D3DControlResizHandler tmp = UI_D3DControlResized;
            if(tmp == null) return;
            InvokeIfRequired(() => tmp());
        }

        /// <summary>
        /// License Related Events
        /// </summary>
        public delegate void LicenseExpiredEventHandler();
        public static event LicenseExpiredEventHandler LicenseExpired;
        public static void CallLicenseExpired()
        {
            LicenseExpiredEventHandler tmp = LicenseExpired;
            if(tmp == null) return;
            // Marshaled to the main thread so handlers can show UI directly when the expiry is
            // detected on a worker thread.
            InvokeIfRequired(() => tmp());
        }

        #endregion

        #region Cam

        /// <summary>
        /// camID identifies which camera's frame bmp holds; the same Bitmap instance goes to every
        /// handler.
        /// </summary>
        public delegate void UpdateLiveViewHandler(int camID, Bitmap bmp);
        public static event UpdateLiveViewHandler UpdateLiveView;

        public static void CallUpdateLiveView(int camID, Bitmap bmp)
        {
            UpdateLiveViewHandler tmp = UpdateLiveView;
            if (tmp == null) return;
            // The Bitmap is passed through without copying. Since Send blocks, a worker-thread
            // caller regains control only after every handler has finished with the frame, though
            // an inline call on the main thread behaves the same way.
            InvokeIfRequired(() => tmp(camID, bmp));
}

        #endregion

    }
}
