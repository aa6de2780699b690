using System;
using System.Reflection;

namespace GameFramework.reflection
{
    /// <summary>
    /// A field or a property, read the same way: its name, the type of its value and its value
    /// on a given object.
    /// </summary>
    public class MemberValueInfo
    {
        private readonly FieldInfo _field;
        private readonly PropertyInfo _property;

        public MemberValueInfo(FieldInfo field)
        {
            _field = field;
        }

        public MemberValueInfo(PropertyInfo property)
        {
            _property = property;
        }

        public string Name
        {
            get { return _field != null ? _field.Name : _property.Name; }
        }

        public Type MemberValueType
        {
            get { return _field != null ? _field.FieldType : _property.PropertyType; }
        }

        public object GetValue(object instance)
        {
            return _field != null ? _field.GetValue(instance) : _property.GetValue(instance, null);
        }
    }
}
