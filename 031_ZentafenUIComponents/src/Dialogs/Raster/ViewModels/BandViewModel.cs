using Zentafen.UIBase;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels
{
   /// <summary>
   /// Represents a band in a GDal raster object. 
   /// </summary>
   public class BandViewModel : BaseViewModel
   {
      #region Constructors and Destructor

      /// <summary>
      /// Creates a new instance of the <see cref="BandViewModel"/> class.
      /// </summary>
      public BandViewModel(int bandIndex, GdalRasterBand band)
      {
         // Index is kept as given and passed back to GetBandFullName, so it must use the same
         // numbering the band expects.
         Index = bandIndex;
         Band = band;
      }
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the <see cref="GdalRasterBand"/>.
      /// </summary>
      public GdalRasterBand Band { get; }

      /// <summary>
      /// Gets the name of the band.
      /// </summary>
      public string Name => Band?.GetBandFullName(Index) ?? "<none>";

      /// <summary>
      /// Gets the one-based raster band index.
      /// </summary>
      public int Index { get; }

      #endregion
   }
}
