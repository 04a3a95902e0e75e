/*
 * Code-behind that only loads the spinner's content from its XAML.
 */
namespace Norbezo.UiElements.Loaders
{
    public partial class InfiniteSpinner
    {
        public InfiniteSpinner()
        {
            this.InitializeComponent();
        }
    }
}
