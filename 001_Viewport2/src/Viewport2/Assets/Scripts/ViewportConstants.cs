namespace Viewport2.Assets.Scripts
{
    /// <summary>
    /// Codes are compared as strings, not parsed as numbers, so "0x10" is its own code and not
    /// sixteen.
    /// </summary>
    public static class ViewportConstants
    {
        /// <summary>
        /// The handshake runs challenge then response; other commands assume it has finished.
        /// </summary>
        public const string InitializeViewportChallenge = "0x01"; // Represents the first call from the viewport to Host to initiate a handshake.
        public const string InitializeViewportResponse = "0x02"; // Represents the second call from the viewport after Host has responded.
        public const string GetSharedArray =            "0x03"; // Called from the viewport to host to get the SharedArray with terrain data.
        public const string GetColorArray =             "0x04";
        /// <summary>
        /// Sits out of sequence in the array group, so codes must be checked for clashes before
        /// adding one.
        /// </summary>
        public const string GetMaskArray =              "0x40";

        /// <summary>
        /// Codes after "0x09" continue as "0x10", "0x11" and so on, skipping the hexadecimal range
        /// "0x0A"–"0x0F".
        /// </summary>
        public const string CleanExit =                 "0x05"; // 0x05 is fired when the user attempts to leave the viewport window.
        public const string ResizeTerrain =             "0x06"; // Resize the id values of the terrain to width and depth.
        public const string ResizeCanvas =              "0x07"; // Resize the canvas to a new preset. args[0] is an index into a specific array.
        public const string ToggleWater =               "0x08";
        public const string ToggleFog =                 "0x09";
        public const string ToggleSkybox =              "0x10";
        public const string ToggleContours =            "0x11";
        public const string ToggleCamera =              "0x12";
        public const string ToggleBusy =                "0x13";
        public const string ToggleErosionStudio =       "0x14";
        public const string SetUIColors =               "0x15";
        public const string SetContours =               "0x16";
        public const string SetWaterLevel =             "0x17";
        public const string SetSunPosition =            "0x18";
        public const string SetSunBrightness =          "0x19";
        public const string SetTerrainHeight =          "0x20";
        public const string SetAmbientBrightness =      "0x21";
        public const string SetDeepSky =                "0x22";
        public const string SetMaterial =               "0x23";
        public const string SetOptimization =           "0x24";
        public const string SetQuality =                "0x25";
        public const string SetProgress =               "0x26";
        public const string SetTotalProgress =          "0x27";
        public const string SetProgressText =           "0x28";
        public const string SetBrush =                  "0x29";
        public const string SetInput =                  "0x30";
        public const string SetEngine =                 "0x99";

        // Camera
        public const string SetCamera =                 "2x01";
        public const string GetCamera =                 "2x02";
        public const string ToggleDecorations =         "2x03";

        // Various system logging commands.
        public const string Log =                       "0x00";

        // Separates arguments in our commands.
        public const string Delimiter =                 "|";

        // Menu commands.
        public const string CmdMenuOpen =               "0x31";
        public const string CmdFileNew =                "0x32";
        public const string CmdFileOpen =               "0x33";
        public const string CmdFileSave =               "0x34";
        public const string CmdFileSaveAs =             "0x35";
        public const string CmdFileSaveIncremental =    "0x36";
        public const string CmdFileSetName =            "0x37";
        public const string CmdResolution =             "0x38";
        public const string CmdViewportOptions =        "0x39";
        /// <summary>
        /// Unlike the other codes this is a prefix, with the hit data following it in the same
        /// string.
        /// </summary>
        public const string CmdTerrainHit =             "hit-";

        // Vectors
        public const string ToggleVector =              "0x41";
        public const string GrabVector =                "0x42";
        public const string LoadVector =                "0x43";
        public const string SaveVector =                "0x44";

        // Utilities
        public const string SendKeys =                  "1x01";
        public const string Screenshot =                "1x02";

        /// <summary>
        /// Group three holds sky colour and animation, kept apart from the toggles and setters
        /// above.
        /// </summary>
        public const string SkyColor =                  "3x01";
        public const string Animate =                   "3x02";
    }
}
