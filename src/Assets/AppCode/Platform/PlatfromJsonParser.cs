/*
 * Fills objects from LitJson data by reflection. ParseToObject matches each JSON key to a public
 * property, and Parse picks how the value is converted from the target type: a registered parser
 * for numbers, bools, strings, DateTime and JsonData; a new instance filled recursively for
 * IJsonParsable types; or an array built element by element. The primitive parsers read the JSON
 * value as text. A value that parses to null leaves the property unchanged.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;
using System.Reflection;
using LitJson;
using System.Globalization;

namespace AssemblyCSharp
{
    public class PlatfromJsonParser
    {
        /// <summary>
        /// Converter signature. The name is passed down for context only, and the Type lets one
        /// converter serve both T and T?.
        /// </summary>
        delegate object TypeParser(string name, Type t, LitJson.JsonData data);

        private int itemCount = 0;
        private object[] emptyArr = new object[0];

        /// <summary>
        /// Exact-type lookup table. Nullable and plain forms map to the same converter, so a null
        /// result can reach a non-nullable property, where SetValueOfObject then skips it.
        /// </summary>
        private Dictionary<Type, TypeParser> mParsers = new Dictionary<Type, TypeParser>();

        public PlatfromJsonParser()
        {
            AddParsers();
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so a second call on the same
        /// instance throws ArgumentException.
        /// </summary>
        public void AddParsers()
        {
            mParsers.Add(typeof(int?), IntParser);
            mParsers.Add(typeof(long?), LongParser);
            mParsers.Add(typeof(decimal?), DecimalParser);
            mParsers.Add(typeof(float?), FloatParser);
            mParsers.Add(typeof(DateTime?), DateTimeParser);
            mParsers.Add(typeof(bool?), BooleanParser);

            mParsers.Add(typeof(int), IntParser);
            mParsers.Add(typeof(long), LongParser);
            mParsers.Add(typeof(decimal), DecimalParser);
            mParsers.Add(typeof(float), FloatParser);
            mParsers.Add(typeof(DateTime), DateTimeParser);
            mParsers.Add(typeof(bool), BooleanParser);

            mParsers.Add(typeof(string), StringParser);

            mParsers.Add(typeof(JsonData), JsonDataParser);
        }

        private bool IsNullable(Type type)
        {
            if (type.IsGenericType &&
                type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return true;
            }
            return false;
        }
        private object Parse(string name/*debug purposes mainly*/,Type t, JsonData data)
        {
            // Dispatch order matters: a registered exact type wins first, then IJsonParsable, then
            // single-dimension arrays. Any other type, such as an enum, a List or a
            // multi-dimensional array, yields null and is therefore never set.
            TypeParser func;
            if (mParsers.TryGetValue(t, out func))
            {
                return func(name,t, data);
            }
            
            if (typeof(IJsonParsable).IsAssignableFrom(t))
            {
                return TreeParser(name, t, data);
            }

            if (t.IsArray)
                if (t.GetArrayRank() == 1)
                {
                    Type elementType = t.GetElementType();
                    // For a JSON array this is the element count. For a JSON object it is the key
                    // count, which the loop below raises to the largest numeric key plus one.
                    int length = data.Count;

                    if (!data.IsArray)
                    {
                        // Accepts objects keyed by index. For example, keys "0", "3" and "x" give
                        // a count of 3 and a largest index of 3, so the length is max(4, 3) = 4,
                        // and non-numeric keys are ignored.
                        foreach (string key in data.Keys)
                        {
                            int tmp = 0;
                            if (!int.TryParse(key, out tmp))
                                continue;//NotArray item

                            length = Math.Max(tmp + 1, length);
                        }
                    }

                    Array arr = Array.CreateInstance(elementType, length);
                    bool isNullable = IsNullable(elementType);
                    for (int i = 0; i < length; i++)
                    {
                        JsonData itemData = null;
                        if (data.IsArray)
                        {
                            itemData = data[i];
                        }
                        else
                        {
                            // An index with no entry (slots 1 and 2 in the example) is handled
                            // here: any exception from the lookup leaves itemData null and the
                            // slot at its default.
                            try
                            {
                                itemData = data[i.ToString()];
                            }
                            catch(Exception)
                            {
                                itemData = null;
                            }
                        }

                        if (itemData != null)
                        {
                            object item = Parse(name,elementType, itemData);
                            // A null result is written only for Nullable<T> elements. Otherwise
                            // the slot keeps the default it got from Array.CreateInstance.
                            if (item != null || isNullable)
                            {
                                arr.SetValue(item, i);
                            }
                        }
                    }
                    return arr;
                }

            return null;
        }

        /// <summary>
        /// Returns null when the type has no parameterless constructor, has no public property with
        /// exactly this name, or data lacks this key. Otherwise the value parsed from data is set
        /// on the new instance.
        /// </summary>
        private object InnerTreeParser(string name, Type t, JsonData data)
        {
            ConstructorInfo ctr = t.GetConstructor(Type.EmptyTypes);
            if (ctr == null)
                return null;

            object instance = ctr.Invoke(emptyArr);

            PropertyInfo inf = t.GetProperty(name);

            if (inf == null)
                return null;

            if (!data.Keys.Contains(name))
                return null;

            object value = Parse(name, inf.PropertyType, data);
            if (value != null)
            {
                SetValueOfObject(inf, instance, value);
            }
            return instance;
        }


        private object DirectionParser(string name, Type t, JsonData data)
        {
            // Case-insensitive match on the text, so "CALL" and "Put" both work. Any other text
            // throws FormatException to the caller.
            string directionStr = ((string)data).ToLower();
            if(directionStr.Equals("call"))
            {
                return GamePositionDirection.Call;
            }
            if(directionStr.Equals("put"))
            {
                return GamePositionDirection.Put;
            }
            throw new FormatException();
        }

        private object TreeParser(string name, Type t, JsonData data)
        {
            // Types without a public parameterless constructor yield null here, so the property or
            // array slot is left untouched.
            ConstructorInfo ctr = t.GetConstructor(Type.EmptyTypes);
            if (ctr == null)
                return null;

            object instance = ctr.Invoke(emptyArr);
            return ParseToObject(instance, data);
        }
        private object JsonDataParser(string name, Type t, JsonData data)
        {
            // Returns the JsonData node itself; it is not copied.
            return data;
        }

        private object StringParser(string name, Type t, JsonData data)
        {
            if (data == null)
                return null;
            return (string)data;
        }

        private object IntParser(string name, Type t, JsonData data)
        {
            if (data == null)
                return null;
            // int.Parse uses the current culture and throws FormatException on non-numeric text.
            // The exception is not caught here, so it propagates out of ParseToObject.
            return int.Parse((string)data);
        }

        private object LongParser(string name, Type t, JsonData data)
        {
            if (data == null)
                return null;
            return long.Parse((string)data);
        }

        private object DecimalParser(string name,Type t, JsonData data)
        {
            if (data == null)
                return null;
            // The invariant culture makes "1.5" parse with a dot decimal separator whatever the
            // device locale is. Bad text throws as in the int parser.
            return decimal.Parse((string)data, CultureInfo.InvariantCulture);
        }

        private object FloatParser(string name, Type t, JsonData data)
        {
            if (data == null)
                return null;
            return float.Parse((string)data, CultureInfo.InvariantCulture);
        }

        private object DateTimeParser(string name, Type t, JsonData data)
        {
            // Formats are tried in order and every failure, including a failed cast, falls through
            // to the next. All results are marked UTC without any conversion.
            try
            {
                DateTime dt = DateTime.SpecifyKind(DateTime.ParseExact((string)data, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
                return dt;
            }
            catch (Exception) { }
            try
            {
                DateTime dt = DateTime.SpecifyKind(DateTime.ParseExact((string)data, "HH:mm dd/MM/yy", CultureInfo.InvariantCulture), DateTimeKind.Utc);
                return dt;
            }
            catch (Exception) { }
            try
            {
                // A time-only string such as "14:05:09" gets the current date filled in by
                // ParseExact.
                DateTime dt = DateTime.SpecifyKind(DateTime.ParseExact((string)data, "HH:mm:ss", CultureInfo.InvariantCulture), DateTimeKind.Utc);
                return dt;
            }
            catch (Exception) { }
            // When no format matches, null is returned, so the target property keeps its previous
            // value instead of the call throwing.
            return null;
        }

        private void SetValueOfObject(PropertyInfo inf, object instance, object value)
        {
            // Looks the property up again on its declaring type so that a setter declared there,
            // even a private one, can be used. It falls back to the original PropertyInfo when
            // that lookup finds nothing.
            inf = inf.DeclaringType.GetProperty(inf.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) ?? inf; // .NET hides a base class's private setter from the derived class's PropertyInfo
            Type propType = inf.PropertyType;

            // The string "null" in any letter case, such as "NULL", is treated as absent and
            // leaves the property unchanged.
            if (value is string && ((string)value).ToLower() == "null")
                return;

            // Null never overwrites a property, so parsing cannot reset a value that is already
            // set back to null.
            if (value == null)
                return;

            if (!propType.IsValueType && !propType.IsPrimitive)
            {
                inf.SetValue(instance, value, null);
            }
            else
            {
                if (value == null)
                {
                    if (IsNullable(propType))
                    {
                        inf.SetValue(instance, value, null);
                    }
                }
                else
                {
                    inf.SetValue(instance, value, null);
                }
            }
        }

        private object BooleanParser(string name, Type t,JsonData data)
        {
            if (data == null)
                return null;
            // Empty text counts as false before bool.TryParse, which would reject it.
            if (((string)data).Length == 0)
            {
                return false;
            }

            bool value;
            // bool.TryParse ignores case, so "TRUE" and "false" both work.
            if (bool.TryParse((string)data, out value))
                return value;
            // Numeric fallback: for example, "2" gives true, while "0" and "-1" give false.
            // Non-numeric text throws FormatException.
            int intVlaue = int.Parse((string)data);
            if (intVlaue > 0)
                return true;

            return false;
        }

        public void SetInDictionary(object dictionary, Type elementType, JsonData data)
        {
            Type dictType = dictionary.GetType();
            // Finds Add(string, elementType) through reflection. If the dictionary has no such
            // overload, the method returns and adds nothing.
            MethodInfo minf = dictType.GetMethod("Add", new Type[] { typeof(string), elementType });
            if (minf == null)
                return;
            IDictionary<string, JsonData> dict = data.AsDictionary();
            foreach (KeyValuePair<string, JsonData> ke in dict)
            {
                object el = Parse(string.Empty, elementType, ke.Value);
                if (el != null)
                {
                    // Dictionary.Add throws on a key that is already present, and Invoke wraps
                    // that in TargetInvocationException. The target therefore must not already
                    // hold any of the JSON keys.
                    minf.Invoke(dictionary, new object[] { ke.Key, el });
                }
            }
        }

        public object ParseToObject(object obj, JsonData json)
        { 
            Type t= obj.GetType();
            // A JsonData target has its entries replaced by the source entries instead of being
            // mapped property by property.
            if (t == typeof(JsonData))
            {//special handling for when parsing to json base class
                IDictionary<string, JsonData> jsonDic = ((JsonData)obj).AsDictionary();
                IDictionary<string, JsonData> sourceJsonDic = json.AsDictionary();
                jsonDic.Clear();
                foreach (KeyValuePair<string, JsonData> jData in sourceJsonDic)
                {
                    jsonDic.Add(jData);
                }
                return obj;
            }

            if (typeof(IJsonInnerParsable).IsAssignableFrom(t))
            {
                // For IJsonInnerParsable, InnerData is filled from the whole JSON object.
                // Execution then falls through, so the same keys are also matched against the
                // object's own properties.
                PropertyInfo inInf = t.GetProperty("InnerData", BindingFlags.IgnoreCase|BindingFlags.Instance|BindingFlags.Public|BindingFlags.FlattenHierarchy);
                if (inInf == null)
                {
                    GameLogger.DebugLog("InnerData missing");
                    return obj;
                }
                Type inType = inInf.PropertyType;
                object inData = Parse("InnerData", inType, json);
                SetValueOfObject(inInf, obj, inData);
            }

            // Only a closed Dictionary<,> counts. A subclass of Dictionary is mapped as a plain
            // object.
            bool isGenericDictionary = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);

            if (isGenericDictionary && t.GetGenericArguments()[0] == typeof(string)) 
            {//lets do dictionary of <string,something>
                    
                Type elementType = t.GetGenericArguments()[1];
                SetInDictionary(obj, elementType, json);
                return obj;
            }
            IDictionary<string, JsonData> dict = null;
            string lastParseKeyLog = string.Empty;
            try
            {
                if (json != null)
                {
                    dict = json.AsDictionary();
                }
            }
            catch (Exception e)
            {
                 // A JSON value that is not an object is reported as fatal. dict then stays null
                 // and obj is returned unchanged.
                 AppFatalError.ReportFatalError("Json parse exception",e);
            }
            if (dict != null)
            {
                foreach (KeyValuePair<string, JsonData> ke in dict)
                {
                    PropertyInfo inf = null;
                       
                    // Hyphens are removed and case is ignored, so the key "user-name" matches a
                    // property named UserName. Keys with no matching property are skipped.
                    inf = t.GetProperty(ke.Key.Replace("-", string.Empty), BindingFlags.IgnoreCase| BindingFlags.Instance | BindingFlags.Public| BindingFlags.FlattenHierarchy);
		            lastParseKeyLog = ke.Key;

                    if (inf == null )
                        continue;
                    Type propType = inf.PropertyType;

                    object value = Parse(ke.Key, propType, ke.Value);
                    SetValueOfObject(inf, obj, value);                        
                }
            }
            return obj;
        }

    }
}
