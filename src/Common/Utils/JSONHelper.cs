using Newtonsoft.Json;

namespace Common.Utils
{
    public static class JSONHelper
    {
        /// <summary>
        /// The object as JSON text; indented text starts its nested lines indentLevel levels (of four
        /// spaces) further in.
        /// </summary>
        public static string ToJSON(object value, int indentLevel, bool prettyPrint)
        {
            string text = JsonConvert.SerializeObject(value, prettyPrint ? Formatting.Indented : Formatting.None);
            return indentLevel > 0 ? text.Replace("\n", "\n" + new string(' ', indentLevel * 4)) : text;
        }

        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
