/*
 * Each public comparer settles nulls first through CompareNull, then compares its members in a
 * fixed order and returns the first non-zero difference, going into squares, lists and summed
 * attributes through the private helpers. Lists are ordered by length before content, and strings
 * are compared ordinally, so the result does not depend on culture.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Project.Tables;

/// <summary>
/// Orders the parts of a summation the way SummationDataComparer orders the summation itself: a
/// value before a missing one, then member by member; 0 when they are the same.
/// </summary>
internal static class CompareExtensions
{
    public static int CompareFilterAttribute(FilterAttribute fa1, FilterAttribute fa2)
    {
        // A null on either side ends the comparison here, so the member reads below never see
        // null.
        if (CompareNull(fa1, fa2, out var diff)) return diff;
        diff = fa1.AttributeDefId.CompareTo(fa2.AttributeDefId);
        if (diff != 0) return diff;
        diff = fa1.ColumnIndex.CompareTo(fa2.ColumnIndex);
        if (diff != 0) return diff;
        diff = string.CompareOrdinal(fa1.DataColumnName, fa2.DataColumnName);
        // Filter values come last: two filters that differ only in their value lists are ordered
        // by list length, then by the first differing value.
        return diff != 0 ? diff : CompareList(fa1.Values, fa2.Values, string.CompareOrdinal);
    }

    public static int CompareObjectSummationData(ObjectSummationData osd1, ObjectSummationData osd2)
    {
        if (CompareNull(osd1, osd2, out var diff)) return diff;
        diff = osd1.ChildId.CompareTo(osd2.ChildId);
        if (diff != 0) return diff;
        diff = osd1.ParentId.CompareTo(osd2.ParentId);
        if (diff != 0) return diff;
        diff = osd1.RelationDefId.CompareTo(osd2.RelationDefId);
        return diff != 0 ? diff : CompareSquare(osd1.Square, osd2.Square);
    }

    public static int CompareSummationGroup(SummationGroup sg1, SummationGroup sg2)
    {
        if (CompareNull(sg1, sg2, out var diff)) return diff;
        diff = sg1.GroupByObjectId.CompareTo(sg2.GroupByObjectId);
        if (diff != 0) return diff;
        diff = sg1.GroupByRelationDefId.CompareTo(sg2.GroupByRelationDefId);
        if (diff != 0) return diff;
        diff = CompareSquare(sg1.GroupBySquare, sg2.GroupBySquare);
        if (diff != 0) return diff;
        // Ids are compared position by position, so the same ids in another order count as a
        // difference.
        diff = CompareList(sg1.GroupedObjectIds, sg2.GroupedObjectIds, (a, b) => a.CompareTo(b));
        if (diff != 0) return diff;
        // A group whose SummedAttributes is null yields a null list, which CompareNull orders
        // before a group that has one.
        return CompareList(sg1.SummedAttributes?.SummedAttributeList, sg2.SummedAttributes?.SummedAttributeList, CompareSummedAttribute);
    }

    private static int CompareSummedAttribute(SummedAttribute sa1, SummedAttribute sa2)
    {
        if (CompareNull(sa1, sa2, out var diff)) return diff;
        diff = sa1.AttributeDefId.CompareTo(sa2.AttributeDefId);
        if (diff != 0) return diff;
        diff = sa1.DefaultSum.CompareTo(sa2.DefaultSum);
        if (diff != 0) return diff;
        return CompareList(sa1.AttributeNameValues, sa2.AttributeNameValues, (a, b) =>
        {
            int d = string.CompareOrdinal(a.Name, b.Name);
            return d != 0 ? d : a.Value.CompareTo(b.Value);
        });
    }

    private static int CompareSquare(SummationSquare sq1, SummationSquare sq2)
    {
        if (CompareNull(sq1, sq2, out var diff)) return diff;
        diff = sq1.X.CompareTo(sq2.X);
        if (diff != 0) return diff;
        diff = sq1.Y.CompareTo(sq2.Y);
        return diff != 0 ? diff : sq1.Size.CompareTo(sq2.Size);
    }

    /// <summary>
    /// Example: [1, 2] against [1, 2, 3] gives -1 from the counts alone; [1, 5] against [1, 3] has
    /// equal counts and gives the element result at index 1, which is 1.
    /// </summary>
    private static int CompareList<T>(IList<T> l1, IList<T> l2, Func<T, T, int> compare)
    {
        if (CompareNull(l1, l2, out var diff)) return diff;
        diff = l1.Count.CompareTo(l2.Count);
        for (int i = 0; diff == 0 && i < l1.Count; i++)
            diff = compare(l1[i], l2[i]);
        return diff;
    }

    /// <summary>True when at least one is null; diff then orders a value before a missing one.</summary>
    private static bool CompareNull(object o1, object o2, out int diff)
    {
        // (value, null) gives 1 and (null, value) gives -1, so a null sorts first; two nulls give
        // 0 and still return true, so the caller returns them as equal.
        diff = o1 == null ? (o2 == null ? 0 : -1) : (o2 == null ? 1 : 0);
        return o1 == null || o2 == null;
    }
}
