using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// The details of an upcoming or recent IPO, as IpoDetailsViewModel lists them.
    /// </summary>
    public class IpoDetails : DetailsWindow
    {
        public IpoDetails(IController controller, IpoViewModel ipo, bool isUpcoming)
            : this(new IpoDetailsViewModel(ipo, isUpcoming))
        {
        }

        private IpoDetails(IpoDetailsViewModel details)
            : base(details.Title, details.PropertiesViewModel.Items)
        {
        }
    }
}
