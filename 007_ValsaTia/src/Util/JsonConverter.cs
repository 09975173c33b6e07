/*
 * Thin wrappers over JavaScriptSerializer that turn the page's JSON messages into typed objects or
 * dictionaries and turn objects back into JSON; each call builds a new serializer.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ValsaTia.Util
{
    class JsonConverter
    {
        public static T Object<T>(String msg)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            return json.Deserialize<T>(msg);
        }

        public static Dictionary<String, Object> Dictionary(String msg)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            // The as cast gives null when the JSON's top level is not an object, for example when
            // it is an array.
            return json.DeserializeObject(msg) as Dictionary<String, Object>;
        }

        public static String String(Object obj)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            return json.Serialize(obj);
        }
    }
}
