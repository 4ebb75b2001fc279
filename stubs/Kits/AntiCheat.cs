// Stand-in for the anti-cheat kit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt, ObscuredBool,
// ObscuredDouble, ObscuredString and ObscuredPrefs. The values are kept plain (no encryption);
// ObscuredPrefs keeps its values in memory and writes them to "ObscuredPrefs.json" in
// Application.persistentDataPath on Save and DeleteAll, reading that file back on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int value;

        public ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }

        public static ObscuredInt operator ++(ObscuredInt x) { return new ObscuredInt(x.value + 1); }
        public static ObscuredInt operator --(ObscuredInt x) { return new ObscuredInt(x.value - 1); }

        public bool Equals(ObscuredInt other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredInt && ((ObscuredInt)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;

        public ObscuredBool(bool value) { this.value = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }

        public bool Equals(ObscuredBool other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredBool && ((ObscuredBool)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredDouble : IEquatable<ObscuredDouble>
    {
        private double value;

        public ObscuredDouble(double value) { this.value = value; }

        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
        public static implicit operator double(ObscuredDouble value) { return value.value; }

        public bool Equals(ObscuredDouble other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredDouble && ((ObscuredDouble)obj).value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredString : IEquatable<ObscuredString>
    {
        private string value;

        public ObscuredString(string value) { this.value = value; }

        public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value.value; }

        public bool Equals(ObscuredString other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredString && ((ObscuredString)obj).value == value; }
        public override int GetHashCode() { return value == null ? 0 : value.GetHashCode(); }
        public override string ToString() { return value; }
    }

    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel { None, Soft, Strict }

        /// <summary>
        /// This stub never reads lockToDevice; in the real kit, levels other than None tie saved
        /// prefs to the device.
        /// </summary>
        public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;

        // Values as invariant text, by key; loadedFrom is the file they were read from (null: not read yet).
        private static Dictionary<string, string> values = new Dictionary<string, string>();
        private static string loadedFrom;

        private static string FilePath()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, "ObscuredPrefs.json");
        }

        private static Dictionary<string, string> Values()
        {
            string path = FilePath();
            if (path != loadedFrom)
            {
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    try
                    {
                        Dictionary<string, string> read = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
                        if (read != null) values = read;
                    }
                    catch (JsonException) { }
                }
            }
            return values;
        }

        private static string Get(string key)
        {
            string text;
            return Values().TryGetValue(key, out text) ? text : null;
        }

        private static void Set(string key, string text)
        {
            Values()[key] = text;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int result;
            string text = Get(key);
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static bool GetBool(string key) { return GetBool(key, false); }
        public static bool GetBool(string key, bool defaultValue)
        {
            string text = Get(key);
            return text == null ? defaultValue : text == "1";
        }
        public static void SetBool(string key, bool value) { Set(key, value ? "1" : "0"); }

        public static double GetDouble(string key) { return GetDouble(key, 0); }
        public static double GetDouble(string key, double defaultValue)
        {
            double result;
            string text = Get(key);
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        public static void SetDouble(string key, double value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            string text = Get(key);
            return text ?? defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        public static void Save()
        {
            string path = FilePath();
            Dictionary<string, string> current = Values();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(current, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Stand-in only: forgets the values in memory, so the next read loads the file again (a restart).
        public static void Reload()
        {
            values = new Dictionary<string, string>();
            loadedFrom = null;
        }
    }
}
