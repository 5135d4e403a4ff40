// Replacement of the input system's core runtime (not the real library): fixed identifiers.
namespace Rewired {

    public static class Constants {
        /// <summary>The GUID of the Controller Data Files asset the input manager uses by default.</summary>
        public const string controllerDataFilesAssetSaveGuid = "4ad5f6d3e5c94c0c9c1a6f3ab7b2d8e1";
    }
}
