/*
 * An alternative's entry in an attribute member, optionally tied to a control selection. Each
 * reference property pairs an id with a kept entity: the getter fetches it from DbCache by id once
 * and keeps it, and the setter stores the entity and writes its id. ChangeSelection moves this
 * member from the old selection's AlternativeMembersBySelection list to the new one's.
 */
using System.Diagnostics;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for AlternativeMember in a metadata template: an alternative offered in one
    /// attribute member, optionally only while a control attribute holds Selection.
    /// </summary>
    public class AlternativeMember : IAlternativeMember
    {
        public int AlternativeMemberId { get; set; }	//	no 	Column Name: AlternativeMemberId
        public int AlternativeDefId { get; set; }	//	no 	Column Name: AlternativeDefId
        public int? SelectionId { get; set; }		//	yes 	Column Name: SelectionId
        public bool IsVisible { get; set; }		//	no 	Column Name: IsVisible
        public int? AttributeMemberId { get; set; }	//	yes 	Column Name: AttributeMemberId

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlternativeDef _alternativeDef;
        public AlternativeDef AlternativeDef
        {
            // When DbCache returns null nothing is kept, so the next read looks up again.
            get => _alternativeDef ?? (_alternativeDef = DbCache.GetAlternativeDef(AlternativeDefId));
            // Setting null writes 0, as AlternativeDefId is not nullable.
            set { _alternativeDef = value; AlternativeDefId = value?.MetaId ?? 0; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlternativeDef _selection;
        public AlternativeDef Selection
        {
            // A null SelectionId gives no selection without a lookup; a kept entity wins over the
            // id, so changing SelectionId alone does not change a Selection already read.
            get => _selection ?? (SelectionId == null ? null : _selection = DbCache.GetAlternativeDef(SelectionId.Value));
            set { _selection = value; SelectionId = value?.MetaId; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeMember _attributeMember;
        public AttributeMember AttributeMember
        {
            get => _attributeMember ?? (AttributeMemberId == null ? null : _attributeMember = DbCache.GetAttributeMember(AttributeMemberId.Value));
            set { _attributeMember = value; AttributeMemberId = value?.AttributeMemberId; }
        }

        public void ChangeSelection(IAlternativeDef selection)
        {
            // Reference comparison: the same object returns without touching any list.
            if (Selection == selection) return;
            // Removing from the old list before assigning keeps the member out of the list it is
            // leaving.
            Selection?.AlternativeMembersBySelection.Remove(this);
            // The cast throws InvalidCastException for an IAlternativeDef that is not an
            // AlternativeDef.
            Selection = (AlternativeDef)selection;
            Selection?.AlternativeMembersBySelection.Add(this);
        }

        public bool IsEqual(IAlternativeMember am)
        {
            // AlternativeDefs are compared only when both sides have one, while selections and
            // attribute members must both be absent or match by id. A member with selection 7
            // against one with no selection gives false.
            if (am == null || AlternativeMemberId != am.AlternativeMemberId || IsVisible != am.IsVisible) return false;
            if (AlternativeDef != null && am.AlternativeDef != null && AlternativeDef.MetaId != am.AlternativeDef.MetaId) return false;
            if ((Selection == null) != (am.Selection == null)) return false;
            if (Selection != null && Selection.MetaId != am.Selection.MetaId) return false;
            if (AttributeMember != null || am.AttributeMember != null)
            {
                if (AttributeMember == null || am.AttributeMember == null) return false;
                if (AttributeMember.AttributeMemberId != am.AttributeMember.AttributeMemberId) return false;
            }
            return true;
        }

        IAlternativeDef IAlternativeMember.Selection { get => Selection; set => Selection = (AlternativeDef)value; }
        IAlternativeDef IAlternativeMember.AlternativeDef => AlternativeDef;
        IAttributeMember IAlternativeMember.AttributeMember => AttributeMember;
    }
}
