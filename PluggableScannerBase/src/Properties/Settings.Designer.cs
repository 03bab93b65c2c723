namespace PluggableScannerBase.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0" +
        ".0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public float Calibrating_CalibrationBoard_AverageErrorMult {
            get {
                return ((float)(this["Calibrating_CalibrationBoard_AverageErrorMult"]));
            }
            set {
                this["Calibrating_CalibrationBoard_AverageErrorMult"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Calibrating_CalibrationBoard_MaskOptimization {
            get {
                return ((bool)(this["Calibrating_CalibrationBoard_MaskOptimization"]));
            }
            set {
                this["Calibrating_CalibrationBoard_MaskOptimization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public int Calibrating_CalibrationBoard_PointColumns {
            get {
                return ((int)(this["Calibrating_CalibrationBoard_PointColumns"]));
            }
            set {
                this["Calibrating_CalibrationBoard_PointColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public float Calibrating_CalibrationBoard_PointDistance {
            get {
                return ((float)(this["Calibrating_CalibrationBoard_PointDistance"]));
            }
            set {
                this["Calibrating_CalibrationBoard_PointDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int Calibrating_CalibrationBoard_PointRows {
            get {
                return ((int)(this["Calibrating_CalibrationBoard_PointRows"]));
            }
            set {
                this["Calibrating_CalibrationBoard_PointRows"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Calibrating_CalibrationBoard_SaveRainbowLinesResult {
            get {
                return ((bool)(this["Calibrating_CalibrationBoard_SaveRainbowLinesResult"]));
            }
            set {
                this["Calibrating_CalibrationBoard_SaveRainbowLinesResult"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int Calibrating_MinCalibrationImages {
            get {
                return ((int)(this["Calibrating_MinCalibrationImages"]));
            }
            set {
                this["Calibrating_MinCalibrationImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int Calibrating_MinPosCalibrationImages {
            get {
                return ((int)(this["Calibrating_MinPosCalibrationImages"]));
            }
            set {
                this["Calibrating_MinPosCalibrationImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Calibrating_Scanner_EnableVideoOnConnect {
            get {
                return ((bool)(this["Calibrating_Scanner_EnableVideoOnConnect"]));
            }
            set {
                this["Calibrating_Scanner_EnableVideoOnConnect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color Cameras_LiveView_HighlightOverColor {
            get {
                return ((global::System.Drawing.Color)(this["Cameras_LiveView_HighlightOverColor"]));
            }
            set {
                this["Cameras_LiveView_HighlightOverColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250, 250, 250")]
        public global::System.Drawing.Color Cameras_LiveView_HighlightOverLimit {
            get {
                return ((global::System.Drawing.Color)(this["Cameras_LiveView_HighlightOverLimit"]));
            }
            set {
                this["Cameras_LiveView_HighlightOverLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public global::System.Drawing.Color Cameras_LiveView_HighlightUnderColor {
            get {
                return ((global::System.Drawing.Color)(this["Cameras_LiveView_HighlightUnderColor"]));
            }
            set {
                this["Cameras_LiveView_HighlightUnderColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5, 5, 5")]
        public global::System.Drawing.Color Cameras_LiveView_HighlightUnderLimit {
            get {
                return ((global::System.Drawing.Color)(this["Cameras_LiveView_HighlightUnderLimit"]));
            }
            set {
                this["Cameras_LiveView_HighlightUnderLimit"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int Cameras_LiveView_Interval {
            get {
                return ((int)(this["Cameras_LiveView_Interval"]));
            }
            set {
                this["Cameras_LiveView_Interval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Cameras_LiveView_ShowBlownHighlight {
            get {
                return ((bool)(this["Cameras_LiveView_ShowBlownHighlight"]));
            }
            set {
                this["Cameras_LiveView_ShowBlownHighlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Cameras_LiveView_ShowCrosshair {
            get {
                return ((bool)(this["Cameras_LiveView_ShowCrosshair"]));
            }
            set {
                this["Cameras_LiveView_ShowCrosshair"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Cameras_Override_ModelCheck {
            get {
                return ((bool)(this["Cameras_Override_ModelCheck"]));
            }
            set {
                this["Cameras_Override_ModelCheck"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int Processing_Decimate_On_Scan {
            get {
                return ((int)(this["Processing_Decimate_On_Scan"]));
            }
            set {
                this["Processing_Decimate_On_Scan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float Processing_Export_DepthMapScale {
            get {
                return ((float)(this["Processing_Export_DepthMapScale"]));
            }
            set {
                this["Processing_Export_DepthMapScale"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Processing_Export_PointsFiltered {
            get {
                return ((bool)(this["Processing_Export_PointsFiltered"]));
            }
            set {
                this["Processing_Export_PointsFiltered"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Processing_Export_SaveDepthMap {
            get {
                return ((bool)(this["Processing_Export_SaveDepthMap"]));
            }
            set {
                this["Processing_Export_SaveDepthMap"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public float Processing_Generation_ConfidenceTolerance {
            get {
                return ((float)(this["Processing_Generation_ConfidenceTolerance"]));
            }
            set {
                this["Processing_Generation_ConfidenceTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int Processing_Generation_ContrastTolerance {
            get {
                return ((int)(this["Processing_Generation_ContrastTolerance"]));
            }
            set {
                this["Processing_Generation_ContrastTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.1")]
        public float Processing_Generation_DegenerateCorrStepTol {
            get {
                return ((float)(this["Processing_Generation_DegenerateCorrStepTol"]));
            }
            set {
                this["Processing_Generation_DegenerateCorrStepTol"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.3")]
        public float Processing_Generation_DegenerateTriTol {
            get {
                return ((float)(this["Processing_Generation_DegenerateTriTol"]));
            }
            set {
                this["Processing_Generation_DegenerateTriTol"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Processing_Generation_DeleteImages {
            get {
                return ((bool)(this["Processing_Generation_DeleteImages"]));
            }
            set {
                this["Processing_Generation_DeleteImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Processing_Generation_EnablePointCloudSmoothing {
            get {
                return ((bool)(this["Processing_Generation_EnablePointCloudSmoothing"]));
            }
            set {
                this["Processing_Generation_EnablePointCloudSmoothing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Processing_Generation_Erosion {
            get {
                return ((int)(this["Processing_Generation_Erosion"]));
            }
            set {
                this["Processing_Generation_Erosion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Processing_Generation_HotPixelCorrection {
            get {
                return ((bool)(this["Processing_Generation_HotPixelCorrection"]));
            }
            set {
                this["Processing_Generation_HotPixelCorrection"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int Processing_Generation_PointCloudMedianSmoothing_KNN {
            get {
                return ((int)(this["Processing_Generation_PointCloudMedianSmoothing_KNN"]));
            }
            set {
                this["Processing_Generation_PointCloudMedianSmoothing_KNN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.0008")]
        public float Processing_Generation_SmallComponentTolerance {
            get {
                return ((float)(this["Processing_Generation_SmallComponentTolerance"]));
            }
            set {
                this["Processing_Generation_SmallComponentTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Processing_Generation_Smooth_FilterType {
            get {
                return ((int)(this["Processing_Generation_Smooth_FilterType"]));
            }
            set {
                this["Processing_Generation_Smooth_FilterType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int Processing_Generation_Smooth_KSize {
            get {
                return ((int)(this["Processing_Generation_Smooth_KSize"]));
            }
            set {
                this["Processing_Generation_Smooth_KSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Processing_Generation_Smooth_Passes {
            get {
                return ((int)(this["Processing_Generation_Smooth_Passes"]));
            }
            set {
                this["Processing_Generation_Smooth_Passes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Processing_Generation_SnapDistanceOffset {
            get {
                return ((int)(this["Processing_Generation_SnapDistanceOffset"]));
            }
            set {
                this["Processing_Generation_SnapDistanceOffset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Processing_Generation_WidePhaseBlurRadius {
            get {
                return ((int)(this["Processing_Generation_WidePhaseBlurRadius"]));
            }
            set {
                this["Processing_Generation_WidePhaseBlurRadius"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int Projectors_DimTimeout {
            get {
                return ((int)(this["Projectors_DimTimeout"]));
            }
            set {
                this["Projectors_DimTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public float Projectors_MaxBrightness {
            get {
                return ((float)(this["Projectors_MaxBrightness"]));
            }
            set {
                this["Projectors_MaxBrightness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        public float Projectors_MinBrightness {
            get {
                return ((float)(this["Projectors_MinBrightness"]));
            }
            set {
                this["Projectors_MinBrightness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.05")]
        public double Scanning_AutoExposure_DesiredPixelsFactor {
            get {
                return ((double)(this["Scanning_AutoExposure_DesiredPixelsFactor"]));
            }
            set {
                this["Scanning_AutoExposure_DesiredPixelsFactor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        public double Scanning_AutoExposure_MaxDiffFactor {
            get {
                return ((double)(this["Scanning_AutoExposure_MaxDiffFactor"]));
            }
            set {
                this["Scanning_AutoExposure_MaxDiffFactor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public double Scanning_AutoExposure_MaxOverexposed {
            get {
                return ((double)(this["Scanning_AutoExposure_MaxOverexposed"]));
            }
            set {
                this["Scanning_AutoExposure_MaxOverexposed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int Scanning_AutoExposure_ViewPercentX {
            get {
                return ((int)(this["Scanning_AutoExposure_ViewPercentX"]));
            }
            set {
                this["Scanning_AutoExposure_ViewPercentX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int Scanning_AutoExposure_ViewPercentY {
            get {
                return ((int)(this["Scanning_AutoExposure_ViewPercentY"]));
            }
            set {
                this["Scanning_AutoExposure_ViewPercentY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double Scanning_AutoHDR_DiffFactor {
            get {
                return ((double)(this["Scanning_AutoHDR_DiffFactor"]));
            }
            set {
                this["Scanning_AutoHDR_DiffFactor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_ExternalTriggerEnabled {
            get {
                return ((bool)(this["Scanning_ExternalTriggerEnabled"]));
            }
            set {
                this["Scanning_ExternalTriggerEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_HDR_Enabled {
            get {
                return ((bool)(this["Scanning_HDR_Enabled"]));
            }
            set {
                this["Scanning_HDR_Enabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_HandScan {
            get {
                return ((bool)(this["Scanning_HandScan"]));
            }
            set {
                this["Scanning_HandScan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_HandScan_CaptureOnlyMode {
            get {
                return ((bool)(this["Scanning_HandScan_CaptureOnlyMode"]));
            }
            set {
                this["Scanning_HandScan_CaptureOnlyMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_DebugFormat_Index {
            get {
                return ((int)(this["Scanning_HandScan_DebugFormat_Index"]));
            }
            set {
                this["Scanning_HandScan_DebugFormat_Index"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_Detail_Level_Index {
            get {
                return ((int)(this["Scanning_HandScan_Detail_Level_Index"]));
            }
            set {
                this["Scanning_HandScan_Detail_Level_Index"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_HandScan_EnableDebugMode {
            get {
                return ((bool)(this["Scanning_HandScan_EnableDebugMode"]));
            }
            set {
                this["Scanning_HandScan_EnableDebugMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_FPS {
            get {
                return ((int)(this["Scanning_HandScan_FPS"]));
            }
            set {
                this["Scanning_HandScan_FPS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_Finalize_Post_Smoothing {
            get {
                return ((int)(this["Scanning_HandScan_Finalize_Post_Smoothing"]));
            }
            set {
                this["Scanning_HandScan_Finalize_Post_Smoothing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_HandScan_FineAlignment {
            get {
                return ((bool)(this["Scanning_HandScan_FineAlignment"]));
            }
            set {
                this["Scanning_HandScan_FineAlignment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_Post_Smoothing {
            get {
                return ((int)(this["Scanning_HandScan_Post_Smoothing"]));
            }
            set {
                this["Scanning_HandScan_Post_Smoothing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_HandScan_ScanResult_Format {
            get {
                return ((int)(this["Scanning_HandScan_ScanResult_Format"]));
            }
            set {
                this["Scanning_HandScan_ScanResult_Format"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int Scanning_MaxActiveScans {
            get {
                return ((int)(this["Scanning_MaxActiveScans"]));
            }
            set {
                this["Scanning_MaxActiveScans"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_MotionDetector_Enabled {
            get {
                return ((bool)(this["Scanning_MotionDetector_Enabled"]));
            }
            set {
                this["Scanning_MotionDetector_Enabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int Scanning_NumBinaryImages {
            get {
                return ((int)(this["Scanning_NumBinaryImages"]));
            }
            set {
                this["Scanning_NumBinaryImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int Scanning_NumPhaseImages {
            get {
                return ((int)(this["Scanning_NumPhaseImages"]));
            }
            set {
                this["Scanning_NumPhaseImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int Scanning_RecommendedCalibrationImages {
            get {
                return ((int)(this["Scanning_RecommendedCalibrationImages"]));
            }
            set {
                this["Scanning_RecommendedCalibrationImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_ScanSphere {
            get {
                return ((bool)(this["Scanning_ScanSphere"]));
            }
            set {
                this["Scanning_ScanSphere"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_Texture_EnableTextureCapture {
            get {
                return ((bool)(this["Scanning_Texture_EnableTextureCapture"]));
            }
            set {
                this["Scanning_Texture_EnableTextureCapture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Scanning_Texture_ProjectedColour {
            get {
                return ((int)(this["Scanning_Texture_ProjectedColour"]));
            }
            set {
                this["Scanning_Texture_ProjectedColour"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int Scanning_WidePhase_NumBinaryImages {
            get {
                return ((int)(this["Scanning_WidePhase_NumBinaryImages"]));
            }
            set {
                this["Scanning_WidePhase_NumBinaryImages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Scanning_WriteToDisk {
            get {
                return ((bool)(this["Scanning_WriteToDisk"]));
            }
            set {
                this["Scanning_WriteToDisk"] = value;
            }
        }
    }
}
