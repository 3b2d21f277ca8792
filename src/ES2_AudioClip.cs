/*
 * Write stores an AudioClip as a field count, then its name, sample count, channel count,
 * frequency and sample array, and Read takes them back in that order to rebuild the clip.
 */
using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type {
	public ES2_AudioClip() : base(typeof(AudioClip)) { key = 25; }

	public override void Write (object data, ES2Writer writer){
		AudioClip audioclip = (AudioClip)data;

		// Field count for Read's loop; the clip is only created at the fifth field, so a count
		// below 5 makes Read return null.
		writer.writer.Write((byte)5);

		// One float per sample per channel, e.g. 1000 samples in stereo gives 2000 floats.
		float[] sample = new float[audioclip.samples * audioclip.channels];
		audioclip.GetData(sample, 0);

		writer.writer.Write(audioclip.name);
		writer.writer.Write(audioclip.samples);
		writer.writer.Write(audioclip.channels);
		writer.writer.Write(audioclip.frequency);
		writer.Write(sample);
	}
	
	public override object Read (ES2Reader reader){
		AudioClip clip = null;

		int header = reader.reader.ReadByte();

		string name = string.Empty;
		int samples = 0;
		int channels = 0;
		int frequency = 0;

		for(int i = 0; i < header; ++i){
			switch(i){
			case 0:
				name = reader.reader.ReadString();
				break;
			case 1:
				samples = reader.reader.ReadInt32();
				break;
			case 2:
				channels = reader.reader.ReadInt32();
				break;
			case 3:
				frequency = reader.reader.ReadInt32();
				break;
			case 4:
				clip = AudioClip.Create(name, samples, channels, frequency, false);
				clip.SetData(reader.ReadArray<float>(new ES2_float()), 0);
				break;
			default:
				return clip;
			}
		}

		return clip;
	}
}
