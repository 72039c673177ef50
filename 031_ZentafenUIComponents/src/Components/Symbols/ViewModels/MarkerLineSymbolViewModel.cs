/*
 * Edits a marker line symbol made of a marker symbol, an optional simple line symbol and an
 * interval, and renders two bitmap previews on a white background: the marker alone and the
 * combined line. Setting MarkerSymbol redraws the marker preview, while SymbolInterval and Offset
 * redraw the combined preview, which is drawn only while ShowSymbolPreview is true.
 * ChangeMarkerSymbolCommand replaces the marker through a modal dialog. GetSymbol builds a new
 * MarkerLineSymbol from the current fields on each call, and the combined preview is rendered from
 * that same result.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Symbols;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    public class MarkerLineSymbolViewModel : BaseViewModel
    {
        #region Members

        private Zentafen.Db.Common.IDbFacade _dbFacade;
        private IMarkerSymbol _markSymbol;
        private ISimpleLineSymbol _simpleLineSymbol;

        /// <summary>
        /// Database colour value of white, computed once and used as the background of both
        /// previews.
        /// </summary>
        private readonly int _backColor;
        /// <summary>
        /// Marker preview is a 48 by 48 square, while the combined preview below is 100 by 48, wide
        /// enough to show the marker repeated along a line.
        /// </summary>
        private readonly System.Drawing.Size _markSymbolImgSize;
        private readonly System.Drawing.Size _symbolImgSize;

        private BitmapImage _markerSymbolPreview;
        private BitmapImage _symbolPreviewImage;

        /// <summary>
        /// Spacing passed to MarkerLineSymbol as its interval; the default constructor starts it at
        /// 8.0.
        /// </summary>
        private double _symbolInterval;
        private double _offset;

        #endregion

        #region Propertynames

        public static String MarkerSymbolPreviewProperty
        {
            get
            {
                return "MarkerSymbolPreview";
            }
        }

        public static String SymbolPreviewImageProperty
        {
            get
            {
                return "SymbolPreviewImage";
            }
        }

        public static String MarkerSymbolProperty
        {
            get
            {
                return "MarkerSymbol";
            }
        }

        public static String SymbolIntervalProperty
        {
            get
            {
                return "SymbolInterval";
            }
        }

        public static String OffsetProperty
        {
            get
            {
                return "Offset";
            }
        }

        #endregion

        #region Constructors

        public MarkerLineSymbolViewModel(Zentafen.Db.Common.IDbFacade dbFacade)
        {
            _dbFacade = dbFacade;

            _backColor = Zentafen.Imaging.ImgUtils.ColorToDbColorValue(Colors.White);
            _markSymbolImgSize = new System.Drawing.Size(48, 48);
            _symbolImgSize = new System.Drawing.Size(100, 48);

            this._markSymbol = new SimpleMarkerSymbol();
            // Because ShowSymbolPreview is still false at this point, the setter's call to
            // UpdateSymbolPreview draws nothing during construction.
            this.SymbolInterval = 8.0;

            this.ShowSymbolPreview = true;

            this.ChangeMarkerSymbolCommand = new RelayCommand(ChangeMarkerSymbolAction);
        }

        public MarkerLineSymbolViewModel(Zentafen.Db.Common.IDbFacade dbFacade, IMarkerLineSymbol markLineSymbol)
        {
            _dbFacade = dbFacade;

            _backColor = Zentafen.Imaging.ImgUtils.ColorToDbColorValue(Colors.White);
            _markSymbolImgSize = new System.Drawing.Size(48, 48);
            _symbolImgSize = new System.Drawing.Size(100, 48);

            this._markSymbol = markLineSymbol.MarkerSymbol;
            // The marker preview is drawn here because assigning _markSymbol directly bypasses the
            // MarkerSymbol setter that would otherwise redraw it.
            UpdateMarkerSymbolPreview();
            this.SymbolInterval = markLineSymbol.Width;

            this.ShowSymbolPreview = true;

            this.ChangeMarkerSymbolCommand = new RelayCommand(ChangeMarkerSymbolAction);
        }

        #endregion

        #region Public properties

        public bool ShowSymbolPreview { get; set; }

        public BitmapImage MarkerSymbolPreview
        {
            get
            {
                return _markerSymbolPreview;
            }
            set
            {
                _markerSymbolPreview = value;
                this.OnPropertyChanged(MarkerSymbolPreviewProperty);
            }
        }

        public BitmapImage SymbolPreviewImage
        {
            get
            {
                return _symbolPreviewImage;
            }
            set
            {
                this._symbolPreviewImage = value;
                this.OnPropertyChanged(SymbolPreviewImageProperty);
            }
        }

        public double SymbolInterval
        {
            get
            {
                return _symbolInterval;
            }
            set
            {
                // Every assignment notifies and redraws, even when the value is unchanged, unlike
                // Offset.
                _symbolInterval = value;
                this.OnPropertyChanged(SymbolIntervalProperty);
                UpdateSymbolPreview();
            }
        }

        public IMarkerSymbol MarkerSymbol
        {
            get
            {
                return _markSymbol;
            }
            set
            {
                _markSymbol = value;
                this.OnPropertyChanged(MarkerSymbolProperty);
                UpdateMarkerSymbolPreview();
            }
        }
        
        public double Offset
        {
            get
            {
                return this._offset;
            }
            set
            {
                // Equal values return early, so a binding that writes back the same number causes
                // no notification or redraw.
                if (this._offset == value)
                {
                    return;
                }
                this._offset = value;
                this.OnPropertyChanged(OffsetProperty);
                this.UpdateSymbolPreview();
            }
        }

        public ICommand ChangeMarkerSymbolCommand { get; private set; }

        #endregion

        #region Private methods

        private void ChangeMarkerSymbolAction(object param)
        {
            // The dialog starts from the current marker, so cancelling leaves it untouched.
            MarkerSymbolDialogViewModel dialogModel = new MarkerSymbolDialogViewModel(_dbFacade, this._markSymbol);
            Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowDialog<MarkerSymbolDialog>(this, dialogModel);

            // A null or false dialog result both count as cancel.
            if (!dialogModel.DialogResult.GetValueOrDefault())
            {
                return;
            }
            ISymbolDef selectedSymbolDef;
            // The field is set directly rather than through the MarkerSymbol setter, so the
            // notification and both redraws are issued explicitly below; if ReadSymbol returns
            // something that is not an IMarkerSymbol, the cast yields null.
            _markSymbol = dialogModel.ReadSymbol(out selectedSymbolDef) as IMarkerSymbol;
            this.OnPropertyChanged(MarkerSymbolProperty);
            UpdateMarkerSymbolPreview();
            UpdateSymbolPreview();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Replaces the marker, base line and interval and redraws the marker preview, so bound
        /// views show the new marker.
        /// </summary>
        public void SetSymbol(IMarkerLineSymbol markLineSymbol)
        {
            this._markSymbol = markLineSymbol.MarkerSymbol;
            this._simpleLineSymbol = markLineSymbol.SimpleLineSymbol;
            UpdateMarkerSymbolPreview();
            // The fields are assigned before the interval, so the combined preview that the
            // SymbolInterval setter redraws already uses the new marker and line.
            this.SymbolInterval = markLineSymbol.Interval;
        }

        /// <summary>
        /// Edited is true only when true is passed; null and false both give false.
        /// </summary>
        public Zentafen.LibSymbol.Symbol.IMarkerLineSymbol GetSymbol(bool? edited = null)
        {
            return new MarkerLineSymbol(_simpleLineSymbol, _markSymbol, SymbolInterval) { Edited = edited == true };
        }

        private void UpdateMarkerSymbolPreview()
        {
            // The marker is drawn with polygon geometry at 48 by 48 on the white background.
            this.MarkerSymbolPreview = SymbolsUtils.SymbolToBitmapImage(this._markSymbol, _markSymbolImgSize, ImgUtils.DrawSymbolGeometry.Polygon, _backColor);
        }

        private void UpdateSymbolPreview()
        {
            // The flag lets a host suppress the combined preview when it draws its own.
            if (ShowSymbolPreview)
            {
                // The preview is rendered from the same object GetSymbol returns, so it shows
                // exactly what a caller would receive.
                var symbol = GetSymbol();
                SymbolPreviewImage = SymbolsUtils.SymbolToBitmapImage(symbol, _symbolImgSize, ImgUtils.DrawSymbolGeometry.Polygon, _backColor);
            }
        }

        #endregion
    }
}
