using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Writes files off the main thread. Saves are written one at a time in the order they were asked
/// for, each beside its target and then moved over it, so a reader never sees a half-written file.
/// The writer is a foreground thread: a program that ends keeps running until the last save is on
/// disk.
/// </summary>
public static class AsyncFileSave
{
    private static readonly Queue<SaveImageInfo> pending = new Queue<SaveImageInfo>();
    private static bool writing;

    public static void SaveImageFile(SaveImageInfo info)
    {
        lock (pending)
        {
            pending.Enqueue(info);
            if (writing)
            {
                return;
            }
            writing = true;
        }
        Thread writer = new Thread(WritePending);
        writer.IsBackground = false;
        writer.Start();
    }

    private static void WritePending()
    {
        while (true)
        {
            SaveImageInfo info;
            lock (pending)
            {
                if (pending.Count == 0)
                {
                    writing = false;
                    return;
                }
                info = pending.Dequeue();
            }

            try
            {
                Directory.CreateDirectory(info.folder);
                string path = Path.Combine(info.folder, info.fileName);
                string temporaryPath = path + ".tmp";
                File.WriteAllBytes(temporaryPath, info.bytes);
                File.Move(temporaryPath, path, true);
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }
        }
    }
}
