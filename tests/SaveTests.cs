/*
 * Checks save and load against a fresh temporary data folder. An AudioClip makes a round trip
 * through ES2 under a tagged key. UniqueString ids are read back after their static cache is
 * cleared. Unlockable items written through one loaded instance are seen by a second Load.
 */
using System.IO;
using System.Reflection;
using dalritec;
using helpers;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Each call creates a new temp subdirectory, so every test starts with an empty save folder
    /// and no earlier file can satisfy a Load.
    /// </summary>
    static void FreshWorld()
    {
        Host.Reset();
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("save-tests").FullName;
        ForgetUniqueStrings();
    }

    // A restart: the static list UniqueString loaded is gone, the data folder stays.
    static void ForgetUniqueStrings()
    {
        // The field is found by its name string, so renaming _usedStrings in UniqueString makes
        // GetField return null and this line throw.
        typeof(UniqueString).GetField("_usedStrings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void AudioClipIsSavedAndLoadedThroughES2AudioClip()
    {
        FreshWorld();
        var clip = AudioClip.Create("jingle", 3, 2, 22050, false);
        clip.SetData(new float[] { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f }, 0);

        // The same key is used for Save and Load. The buffer holds 3 samples times 2 channels,
        // which is 6 floats, compared exactly after loading.
        ES2.Save(clip, "sounds?tag=jingle");
        var loaded = ES2.Load<AudioClip>("sounds?tag=jingle");

        Assert.Equal("jingle", loaded.name);
        Assert.Equal(3, loaded.samples);
        Assert.Equal(2, loaded.channels);
        Assert.Equal(22050, loaded.frequency);
        var data = new float[6];
        loaded.GetData(data, 0);
        Assert.Equal(new float[] { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f }, data);
    }

    [Fact]
    public void UniqueStringIdsSurviveARestart()
    {
        FreshWorld();
        Assert.Empty(UniqueString.UsedStrings);
        string first = UniqueString.NextString();
        string second = UniqueString.NextString();
        Assert.NotEqual(first, second);

        ForgetUniqueStrings();

        // After the cache is cleared, both ids come back in the order they were issued, so
        // NextString persisted each one as it went.
        Assert.Equal(new[] { first, second }, UniqueString.UsedStrings);
        string third = UniqueString.NextString();
        Assert.DoesNotContain(third, new[] { first, second });
    }

    [Fact]
    public void UnlockableIsSavedAndLoaded()
    {
        FreshWorld();
        var none = Unlockable.Load();
        Assert.False(none.Exists("hat"));

        // The items are unlocked on the instance loaded when nothing existed, and a separate Load
        // sees them; boots was never unlocked and stays false.
        none.UnlockItem("hat");
        none.UnlockItem("cape");

        var loaded = Unlockable.Load();
        Assert.True(loaded.IsUnlocked("hat"));
        Assert.True(loaded.IsUnlocked("cape"));
        Assert.False(loaded.IsUnlocked("boots"));
    }
}
