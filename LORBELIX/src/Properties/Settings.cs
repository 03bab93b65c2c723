namespace LORBELIX.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// The alignment the align buttons choose; the values are those of LORBELIX.AlignType that
        /// Engine.Align reads the setting as.
        /// </summary>
        public enum AlignType { meshGeometry = 1, markers = 2, fine = 3, selectedGeometry = 4 }
    }
}
