// Stand-in for the SoundManager audio asset (global namespace): no audio is played; it keeps the
// mute and music state its callers set, readable by the host.
public static class SoundManager {
    public static bool Muted { get; private set; }
    public static bool MusicStopped { get; private set; }

    public static void Mute(bool mute) { Muted = mute; }

    public static void StopMusicImmediately() { MusicStopped = true; }
}
