// Stand-in for uFrame MVVM 1.6 (uFrame.Json): a small JSON tree with a parser and writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace uFrame.Json {
    public class JSONNode {
        public virtual JSONNode this[string aKey] { get { return null; } }
        public virtual string Value { get { return ""; } }

        public bool AsBool {
            get {
                bool b;
                // Only text that bool.TryParse accepts counts, so "1" gives false here;
                // SimpleJSON's AsBool, used by uFrame.Json, falls back to true for any non-empty
                // value.
                return bool.TryParse(Value, out b) && b;
            }
        }

        public int AsInt {
            get {
                double d;
                // Parses as a double and truncates, so "7.9" gives 7; SimpleJSON's AsInt uses
                // int.TryParse and gives 0 for it.
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public virtual void Add(string aKey, JSONNode aItem) { }

        internal static string Quote(string s) {
            var sb = new StringBuilder("\"");
            foreach (var c in s) {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }

    public class JSONClass : JSONNode {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string aKey] {
            get {
                foreach (var item in items) if (item.Key == aKey) return item.Value;
                // A missing key gives null here, whereas SimpleJSON returns a placeholder node
                // whose Value is empty.
                return null;
            }
        }

        /// <summary>
        /// Appends even when the key already exists, and the indexer returns the first match;
        /// SimpleJSON's Add replaces the earlier value instead.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem) {
            items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        public override string ToString() {
            var parts = new List<string>();
            foreach (var item in items) parts.Add(Quote(item.Key) + ":" + item.Value);
            return "{" + string.Join(",", parts) + "}";
        }
    }

    public class JSONData : JSONNode {
        readonly string value;
        readonly bool quoted;

        public JSONData(bool b) { value = b ? "true" : "false"; }
        public JSONData(int i) { value = i.ToString(CultureInfo.InvariantCulture); }
        internal JSONData(string raw, bool quoted) { value = raw; this.quoted = quoted; }

        public override string Value { get { return value; } }
        public override string ToString() { return quoted ? Quote(value) : value; }
    }

    public static class JSON {
        public static JSONNode Parse(string aJSON) {
            int i = 0;
            var node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            if (i != aJSON.Length) throw new FormatException("JSON: unexpected text at " + i);
            return node;
        }

        static void SkipSpace(string s, ref int i) {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static JSONNode ParseValue(string s, ref int i) {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new FormatException("JSON: unexpected end");
            if (s[i] == '{') {
                var obj = new JSONClass();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                while (true) {
                    SkipSpace(s, ref i);
                    var key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    Expect(s, ref i, ':');
                    obj.Add(key, ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return obj;
                }
            }
            if (s[i] == '"') return new JSONData(ParseString(s, ref i), true);
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            var token = s.Substring(start, i - start);
            if (token == "null") return null;
            double d;
            if (token == "true" || token == "false" || double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return new JSONData(token, false);
            throw new FormatException("JSON: bad value '" + token + "'");
        }

        static void Expect(string s, ref int i, char c) {
            if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected '" + c + "' at " + i);
            i++;
        }

        static string ParseString(string s, ref int i) {
            Expect(s, ref i, '"');
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != '"') {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                char e = s[i++];
                switch (e) {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            Expect(s, ref i, '"');
            return sb.ToString();
        }
    }
}
