/*
 * Shows an editor for one attribute's text on one or more objects, with the title taken from the
 * attribute's label.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.RTFBox;

namespace Zentafen.UIComponents.Dialogs
{
    public class TextEditDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// The single-object form wraps the object in a one-element list and calls the list
        /// constructor.
        /// </summary>
        public TextEditDialogViewModel(IDbSession session, IObject obj, IAttributeDef attributeDef, bool canEdit) :
            this(session, new List<IObject> { obj }, attributeDef, canEdit) { }

        public TextEditDialogViewModel(IDbSession dbSession, IList<IObject> objs, IAttributeDef attributeDef, bool canEdit)
        {
            Title = String.Format(Strings.Edit_0, attributeDef.Label);
            RTFBoxViewModel = new RTFBoxViewModel(dbSession, objs, attributeDef, canEdit);
        }

        public string Title { get; private set; }

        public RTFBoxViewModel RTFBoxViewModel { get; private set; }
    }
}
