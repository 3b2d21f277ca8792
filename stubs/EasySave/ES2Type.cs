// Stand-in for Easy Save 2's type handlers (ES2Type, ES2_float): a subclass reads and writes one
// Type in binary. Every ES2Type subclass in the loaded assemblies is found by reflection and
// instantiated once; those for non-primitive Types (e.g. the game's ES2_AudioClip) are used when
// ES2 saves or loads a value of their Type.
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class ES2Type {
    public byte key;
    internal readonly Type type;

    public ES2Type(Type type) { this.type = type; }

    public abstract void Write(object data, ES2Writer writer);

    public abstract object Read(ES2Reader reader);

    static readonly List<ES2Type> all = new List<ES2Type>();
    static readonly HashSet<System.Reflection.Assembly> scanned = new HashSet<System.Reflection.Assembly>();

    static List<ES2Type> All() {
        lock (all) {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => scanned.Add(a))) {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types.Where(t => t.IsSubclassOf(typeof(ES2Type)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
                    all.Add((ES2Type)Activator.CreateInstance(t));
            }
            return all;
        }
    }

    internal static ES2Type For(Type t) { return All().FirstOrDefault(x => x.type == t); }

    // Primitives and strings are written as JSON; ES2Types for other Types (e.g. AudioClip) are used.
    static bool Custom(ES2Type x) { return !x.type.IsPrimitive && x.type != typeof(string); }

    internal static ES2Type UserTypeFor(Type t) { return All().FirstOrDefault(x => x.type == t && Custom(x)); }

    internal static ES2Type ForKey(byte key) { return All().FirstOrDefault(x => x.key == key && Custom(x)); }
}

public sealed class ES2_float : ES2Type {
    public ES2_float() : base(typeof(float)) { }

    public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }

    public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}
