/*
 * Carries a mission and a video handler together as two settable properties with no logic of its
 * own.
 */
namespace Obvetix.Native.ViewModels.Actions
{
    #region Using Directives

    using Obvetix.Native.Data.Models.UI;
    using Obvetix.Native.ViewModels.Interfaces;

    #endregion

    public class VideoOpenEndCameraParameters
    {
        #region Properties

        public MissionSlimEx Mission { get; set; }

        public IVideoHandler VideoHandler { get; set; }

        #endregion
    }
}
