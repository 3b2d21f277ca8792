// Stand-in for Easy Save 2's binary writer and reader handed to ES2Type.Write/Read.
using System.IO;

public class ES2Writer {
    public BinaryWriter writer;

    public ES2Writer(BinaryWriter writer) { this.writer = writer; }

    public void Write<T>(T[] param) {
        var type = ES2Type.For(typeof(T));
        writer.Write(param.Length);
        foreach (var item in param) type.Write(item, this);
    }
}

public class ES2Reader {
    public BinaryReader reader;

    public ES2Reader(BinaryReader reader) { this.reader = reader; }

    public T[] ReadArray<T>(ES2Type type) {
        var result = new T[reader.ReadInt32()];
        for (int i = 0; i < result.Length; i++) result[i] = (T)type.Read(this);
        return result;
    }
}
