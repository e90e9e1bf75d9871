using System.Windows.Input;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Data.Models.UI
{
    public class ToDoItem
    {
        public ToDoPageKind Kind { get; set; }
        public Cell Cell { get; set; }
        public ToDoViewModel ToDoViewModel { get; set; }
        public string HeaderTitle { get; set; }
        public string HeaderBody { get; set; }
        public string ButtonText { get; set; }
        public bool IsButtonEnabled { get; set; }
        public ICommand ButtonTappedCommand { get; set; }
    }
}
