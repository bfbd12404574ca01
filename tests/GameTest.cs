/*
 * Each test gets a fresh game: a uniquely named temporary folder as the persistent data path, a
 * reset player loop, a reset Photon server and Play Games platform, Random seeded with 1, a real
 * clock for Site, and cleared records of opened links, screenshots, quits and shown adverts.
 * Dispose resets the loop, stops Site and deletes the folder. These are static members shared by
 * every test, so the assembly attribute makes the tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts a fresh game: an empty save folder, a seeded Random, the loop and the stand-ins reset.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(SaveFolder);
        Application.SetPersistentDataPath(SaveFolder);
        PlayerLoop.Reset();
        PhotonServer.Reset();
        GooglePlayGames.PlayGamesPlatform.Reset();
        UnityEngine.Random.InitState(1);
        Site.LatestVersion = null;
        Site.Now = () => DateTime.UtcNow;
        Application.OpenedUrls.Clear();
        Application.Screenshots.Clear();
        Application.QuitCalled = false;
        UnityEngine.Advertisements.Advertisement.shown.Clear();
        UnityEngine.Advertisements.Advertisement.viewerResult = UnityEngine.Advertisements.ShowResult.Skipped;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Site.Stop();
        // Deleting can fail while a file is still held open; the error is swallowed so cleanup
        // never fails a test.
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
