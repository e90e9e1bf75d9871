/*
 * Parameters for an image multiple-choice modal: the choice items, their mission, the position to
 * start from, and an object that sets the look.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Core.Parameters;

public class MultipleChoiceImageModalParameters
{
    public List<MultipleChoiceImageItem> Items { get; set; }
    public MissionSlimEx Mission { get; set; }
    public int StartPosition { get; set; }
    
    //Customize Appearance
    public IImageChoiceVisual ImageChoiceVisual { get; set; }
}
