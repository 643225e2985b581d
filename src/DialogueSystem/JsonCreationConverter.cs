/*
 * A base for Newtonsoft converters that pick the object type from the JSON content. ReadJson loads
 * the whole object into a JObject and lets the subclass's Create choose an instance. Populate then
 * fills that instance's fields from the same JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace DialogueSystem
{
    /* =============================
     * NODE CONVERTER
     * =============================*/

    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        protected abstract T Create(Type objectType, JObject jObject);

        public override bool CanConvert(Type objectType)
        {
            // Accepts T and any type derived from it.
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jObject = JObject.Load(reader);
            T target = Create(objectType, jObject);
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

    }
}
