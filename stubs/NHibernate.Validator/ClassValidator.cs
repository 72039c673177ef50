// Stand-in for NHibernate.Validator's ClassValidator and InvalidValue: checks the [NotNull] and
// [Length] constraints on the public properties and fields of an entity.
using System;
using System.Collections.Generic;
using System.Reflection;
using NHibernate.Validator.Constraints;

namespace NHibernate.Validator.Engine
{
    public class InvalidValue
    {
        public InvalidValue(string message, Type entityType, string propertyName, object value, object entity)
        {
            Message = message; EntityType = entityType; PropertyName = propertyName; Value = value; Entity = entity;
        }

        public string Message { get; }
        public Type EntityType { get; }
        public string PropertyName { get; }
        public object Value { get; }
        public object Entity { get; }

        public override string ToString() => PropertyName + " " + Message;
    }

    public class ClassValidator
    {
        private readonly Type _type;

        public ClassValidator(Type entityType)
        {
            _type = entityType;
        }

        public InvalidValue[] GetInvalidValues(object entity)
        {
            var result = new List<InvalidValue>();
            // This stub checks only [NotNull] and [Length] on public instance properties and
            // fields, whereas NHibernate.Validator's ClassValidator also applies its other
            // constraint attributes.
            foreach (var member in _type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (member is not PropertyInfo && member is not FieldInfo)
                    continue;
                var notNull = member.GetCustomAttribute<NotNullAttribute>(true);
                var length = member.GetCustomAttribute<LengthAttribute>(true);
                if (notNull == null && length == null)
                    continue;
                object value = member is PropertyInfo p ? p.GetValue(entity) : ((FieldInfo)member).GetValue(entity);
                if (notNull != null && value == null)
                    result.Add(new InvalidValue(notNull.Message, _type, member.Name, value, entity));
                if (length != null && value is string s && (s.Length < length.Min || s.Length > length.Max))
                    result.Add(new InvalidValue(length.Message.Replace("{Min}", length.Min.ToString()).Replace("{Max}", length.Max.ToString()),
                        _type, member.Name, value, entity));
            }
            return result.ToArray();
        }
    }
}
