using System;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// The object ids of the features hit in the scene layers (see MapIdentifyViewModel.Update).
    /// </summary>
    public class LayerFeaturesEventArgs : EventArgs
    {
        public LayerFeaturesEventArgs(List<int> objectIds) => ObjectIds = objectIds;

        public List<int> ObjectIds { get; }
    }
}
