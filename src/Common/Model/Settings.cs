using System.Collections.Generic;

namespace Common.Model
{
    /// <summary>
    /// A set of named settings (text values by key), with a serializable form that leaves out the
    /// settings that have no value.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The settings by name; a null value means not set.
        /// </summary>
        public Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// The form written to and read from JSON.
        /// </summary>
        public class SerializableSettings
        {
            public Dictionary<string, string> values = new Dictionary<string, string>();
        }

        /// <summary>
        /// The settings that have a value, in their serializable form.
        /// </summary>
        public SerializableSettings ToSerializableSettings()
        {
            SerializableSettings result = new SerializableSettings();
            foreach (KeyValuePair<string, string> pair in values)
            {
                if (pair.Value != null)
                {
                    result.values[pair.Key] = pair.Value;
                }
            }

            return result;
        }

        public static Settings FromSerializableSettings(SerializableSettings serializable)
        {
            Settings result = new Settings();
            if (serializable.values != null)
            {
                result.values = new Dictionary<string, string>(serializable.values);
            }

            return result;
        }

        /// <summary>
        /// Takes over every value the other settings have; the others stay as they are.
        /// </summary>
        public void AppendSettingsFrom(Settings other)
        {
            foreach (KeyValuePair<string, string> pair in other.values)
            {
                if (pair.Value != null)
                {
                    values[pair.Key] = pair.Value;
                }
            }
        }
    }
}
