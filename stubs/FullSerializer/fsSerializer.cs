// Stand-in for the FullSerializer library: fsSerializer, objects to fsData and back by reflection. Covers what
// the project stores: primitives, strings, enums (by name), DateTime (round-trip text), lists, arrays,
// string-keyed dictionaries and plain objects (public fields and properties with a getter and a setter).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace DRATEREX.Deploy.FullSerializer
{
    public class fsSerializer
    {
        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            return TrySerialize(typeof(T), instance, out data);
        }

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try
            {
                var callbacks = instance as fsISerializationCallbacks;
                if (callbacks != null) callbacks.OnBeforeSerialize(storageType);
                // The value is written under its runtime type with no "$type" entry, unlike
                // FullSerializer, which records the type when it differs from the storage type;
                // here such a value reads back as the storage type.
                data = Serialize(instance == null ? storageType : instance.GetType(), instance);
                if (callbacks != null) callbacks.OnAfterSerialize(storageType, ref data);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = null;
                return fsResult.Fail("Serializing " + storageType.Name + " failed: " + e.Message);
            }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object boxed = instance;
            var result = TryDeserialize(data, typeof(T), ref boxed);
            if (result.Succeeded) instance = (T)boxed;
            return result;
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            if (data == null) return fsResult.Fail("No data to deserialize into " + storageType.Name);
            try
            {
                var callbacks = result as fsISerializationCallbacks;
                if (callbacks != null) callbacks.OnBeforeDeserialize(storageType, ref data);
                // A new object is always built and replaces the one passed in, which only receives
                // the before-callback, unlike FullSerializer, which fills an existing instance.
                result = Deserialize(data, storageType);
                callbacks = result as fsISerializationCallbacks;
                if (callbacks != null) callbacks.OnAfterDeserialize(storageType);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail("Deserializing " + storageType.Name + " failed: " + e.Message);
            }
        }

        #region Serialize

        private fsData Serialize(Type type, object value)
        {
            if (value == null) return fsData.Null;
            if (value is string) return new fsData((string)value);
            if (value is bool) return new fsData((bool)value);
            if (value is Enum) return new fsData(value.ToString());
            if (value is DateTime) return new fsData(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            if (value is float || value is double || value is decimal) return new fsData(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (value is char) return new fsData(value.ToString());
            if (value.GetType().IsPrimitive) return new fsData(Convert.ToInt64(value, CultureInfo.InvariantCulture));

            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var result = fsData.CreateDictionary();
                foreach (DictionaryEntry entry in dictionary)
                {
                    // Every key is turned into text, unlike FullSerializer, which writes a
                    // dictionary whose keys do not serialize as strings as a list of key and value
                    // pairs.
                    result.AsDictionary[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] =
                        Serialize(entry.Value == null ? typeof(object) : entry.Value.GetType(), entry.Value);
                }
                return result;
            }

            var enumerable = value as IEnumerable;
            if (enumerable != null)
            {
                var result = fsData.CreateList();
                foreach (object item in enumerable)
                {
                    result.AsList.Add(Serialize(item == null ? typeof(object) : item.GetType(), item));
                }
                return result;
            }

            var obj = fsData.CreateDictionary();
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                obj.AsDictionary[field.Name] = Serialize(field.FieldType, field.GetValue(value));
            }
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                obj.AsDictionary[property.Name] = Serialize(property.PropertyType, property.GetValue(value, null));
            }
            return obj;
        }

        #endregion

        #region Deserialize

        private object Deserialize(fsData data, Type type)
        {
            if (data.IsNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null) type = nullable;

            if (type == typeof(object)) return ToPlainObject(data);
            if (type == typeof(string)) return data.IsString ? data.AsString : data.ToString();
            if (type == typeof(bool)) return data.AsBool;
            if (type.IsEnum) return data.IsString ? Enum.Parse(type, data.AsString, true) : Enum.ToObject(type, data.AsInt64);
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(data.AsString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(char)) return data.AsString[0];
            if (type.IsPrimitive || type == typeof(decimal))
            {
                object number = data.IsInt64 ? (object)data.AsInt64 : data.IsDouble ? (object)data.AsDouble : data.AsString;
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }

            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                List<fsData> items = data.AsList;
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Deserialize(items[i], elementType), i);
                }
                return array;
            }

            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                Type[] args = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(string), typeof(object) };
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (var pair in data.AsDictionary)
                {
                    object key = args[0] == typeof(string) ? pair.Key : Deserialize(new fsData(pair.Key), args[0]);
                    dictionary[key] = Deserialize(pair.Value, args[1]);
                }
                return dictionary;
            }

            if (typeof(IList).IsAssignableFrom(type))
            {
                Type elementType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                var list = (IList)Activator.CreateInstance(type);
                foreach (fsData item in data.AsList)
                {
                    list.Add(Deserialize(item, elementType));
                }
                return list;
            }

            object instance = Activator.CreateInstance(type, true);
            foreach (var pair in data.AsDictionary)
            {
                FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(instance, Deserialize(pair.Value, field.FieldType));
                    continue;
                }
                PropertyInfo property = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(instance, Deserialize(pair.Value, property.PropertyType), null);
                }
            }
            return instance;
        }

        private static object ToPlainObject(fsData data)
        {
            switch (data.Type)
            {
                case fsDataType.Boolean: return data.AsBool;
                case fsDataType.Int64: return data.AsInt64;
                case fsDataType.Double: return data.AsDouble;
                case fsDataType.String: return data.AsString;
                case fsDataType.Array:
                    var list = new List<object>();
                    foreach (fsData item in data.AsList) list.Add(ToPlainObject(item));
                    return list;
                case fsDataType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var pair in data.AsDictionary) dict[pair.Key] = ToPlainObject(pair.Value);
                    return dict;
                default:
                    return null;
            }
        }

        #endregion
    }
}
