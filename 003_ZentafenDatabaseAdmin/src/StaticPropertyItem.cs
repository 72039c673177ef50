/*
 * Pairs a name, passed to BasePropertyItem, with a string value set once in the constructor and
 * read-only afterwards.
 */
using Zentafen.SystemUtils;

namespace Zentafen.DatabaseAdmin
{
    public class StaticPropertyItem : BasePropertyItem
    {
        #region ctors

        public StaticPropertyItem(string name, string value)
          : base(name)
        {
            Value = value;
        }
        #endregion ctors

        #region properties

        public string Value { get; }

        #endregion properties
    }
}
