/*
 * Presents a coordinate-system attribute as a fixed pick list of spatial systems. Each alternative
 * wraps one SpatialSystem and displays its name, while the attribute itself stores that system's
 * integer SRID. UpdateAlternatives loads the systems once, sorts them by name and caches them in
 * _spatialSystems. GetPersistedValue turns the stored SRID back into a name, and CommitValue turns
 * the chosen name into an SRID and writes it inside an attribute transaction. Display and storage
 * are linked only by ordinal name matching against that cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    /// <summary>
    /// Alternative entry whose displayed Value comes from the wrapped spatial system's name rather
    /// than from an alternative member, which is why the base receives null.
    /// </summary>
    public class CoordinateAlternativeViewModel : AlternativeViewModel
    {
        public CoordinateAlternativeViewModel(SpatialSystem ss) : base(null)
        {
            SpatialSystem = ss;
        }

        public SpatialSystem SpatialSystem { get; }

        public override string Value => SpatialSystem.Name;
    }

    public sealed class CoordinateAlternativeAttributeItemViewModel : AlternativeAttributeItemViewModel
    {
        /// <summary>
        /// Name-sorted spatial systems, filled by UpdateAlternatives and used to translate in both
        /// directions between SRID and name; null until UpdateAlternatives has run.
        /// </summary>
        private IList<SpatialSystem> _spatialSystems;

        public CoordinateAlternativeAttributeItemViewModel(SessionBase session, IObject obj, IAttributeMember attributeMember, IAttribute attribute) : base(session, obj, attributeMember, attribute)
        {
            AllowUserValues = false;
            MaxLength = 0;
            ValidationError = GetValidationErrorString();
        }

        public override void UpdateAlternatives()
        {
            // Loads at most once: when a non-empty list already exists, the method returns without
            // querying the database again. If the query found no systems, the next call queries
            // again.
            if (AlternativeValues != null && AlternativeValues.Any())
                return;

            _spatialSystems = _session.DbFacade.ListSpatialSystems().Values;
            _spatialSystems = _spatialSystems.OrderBy(ss => ss.Name).ToList();
            AlternativeValues = _spatialSystems.Select(spSystem => new CoordinateAlternativeViewModel(spSystem)).Cast<AlternativeViewModel>().ToList();
            OnPropertyChanged(AlternativeValuesProperty);
        }

        protected override void HandleAlternativeSelectionId()
        {
            return;
        }

        protected override string GetPersistedValue()
        {
            if (_attribute == null)
                return null;

            if (_spatialSystems == null)
                UpdateAlternatives();
            // The attribute holds an SRID. A null value, or an SRID that matches no listed system,
            // yields null, which is shown as no value.
            var srid = _attribute.GetIntValue(true);
            if (srid != null)
            {
                var ss = _spatialSystems?.FirstOrDefault(ss => ss.Srid == srid);
                if (ss != null)
                    return ss.Name;
            }

            return null;
        }

        public override bool CommitValue(string newValue)
        {
            // editedValue is the currently stored name. The commit is rejected when the row is
            // disabled or invalid, when the name is unchanged, or when both values are empty, so
            // null and "" count as equal.
            var editedValue = GetPersistedValue();
            if (!IsEnabled
                || !IsValid
                || string.CompareOrdinal(newValue, editedValue) == 0
                || string.IsNullOrEmpty(editedValue) && string.IsNullOrEmpty(newValue))
                return false;

            var tx = _session.DbFacade.BeginAttributeTransaction(IsolationLevel.ReadCommitted);
            try
            {
                int? srid = null;
                // A name that matches no system, such as an empty one, leaves srid null, so the
                // attribute is written with no value.
                var ss = _spatialSystems.FirstOrDefault(ss => string.CompareOrdinal(ss.Name, newValue) == 0);
                if (ss != null)
                    srid = ss.Srid;

                _session.DbFacade.DataDAO.SetAttributeValue(_object, _attributeDef.MetaId, srid, AttributeHandling.CreateIfNotExisting);
                if (tx != null)
                    tx.Commit();

                // Re-reads the attribute because CreateIfNotExisting may have just created it, and
                // later reads must see the stored instance.
                var attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.ReturnNull);
                if (attribute != null)
                    _attribute = attribute;
                SignalOnValueCommitted();

            }
            catch (Exception ex)
            {
                // Rolls back, reports the failure through the session handler and rethrows, so the
                // caller never receives a result for a failed write.
                tx?.Rollback();
                this.HandleDbTransactionException(ex, _session);
                throw;
            }

            if (_attribute == null)
                _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.ReturnNull);

            // Raises the change event only when moving between empty and set, with the bracketed
            // None text treated as empty. For example, "" to a system name fires with true, while
            // one system to another, or None to "", fires nothing.
            if ((string.IsNullOrEmpty(editedValue) || string.CompareOrdinal(editedValue , Strings.None_Bracketed) == 0) != (string.IsNullOrEmpty(newValue) || string.CompareOrdinal(newValue , Strings.None_Bracketed) == 0)) // no reaction on change from 'no_value' to 'none'
                TriggerControlAttributeChangedEvent(!string.IsNullOrEmpty(newValue));

            return true;
        }

        /// <summary>
        /// Finds the cached system whose name equals the current Value, or null if none does;
        /// _spatialSystems must already be loaded.
        /// </summary>
        public SpatialSystem GetValueAsSpatialSystem()
        {
            return _spatialSystems.FirstOrDefault(ss => string.CompareOrdinal(ss.Name, Value) == 0);
        }
    }
}
