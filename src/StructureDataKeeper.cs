using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the structures of every chunk, the twin of Mobs.MobDataKeeper. Each chunk has one list,
/// owned here and handed out to the providers, which fill it; a chunk whose list has been saved
/// once counts as randomized and is read back from its file under
/// Application.persistentDataPath at the next start instead of being randomized again.
/// </summary>
public class StructureDataKeeper
{
    private Dictionary<ChunkIndex, List<StructureInstanceData>> _loadedData;
    private HashSet<ChunkIndex> randomized;
    private HashSet<ChunkIndex> dirty;

    public StructureDataKeeper()
    {
        _loadedData = new Dictionary<ChunkIndex, List<StructureInstanceData>>();
        randomized = new HashSet<ChunkIndex>();
        dirty = new HashSet<ChunkIndex>();
    }

    /// <summary>
    /// The list of the chunk: the one in memory, else the one in the chunk's file, else a new
    /// empty one. The same list is returned until the keeper is given another one.
    /// </summary>
    public List<StructureInstanceData> LoadStructuresForIndex(ChunkIndex index)
    {
        List<StructureInstanceData> structures;
        if (!_loadedData.TryGetValue(index, out structures))
        {
            structures = LoadFromFile(index);
            if (structures != null)
            {
                randomized.Add(index);
            }
            else
            {
                structures = new List<StructureInstanceData>();
            }
            _loadedData[index] = structures;
        }

        return structures;
    }

    /// <summary>
    /// Keeps the list as the chunk's structures and writes the chunk's file.
    /// </summary>
    public void SaveStructuresForIndex(List<StructureInstanceData> structures, ChunkIndex index)
    {
        _loadedData[index] = structures;
        SetAsDirty(index);
        SaveChunk(index, false);
    }

    /// <summary>
    /// True while the chunk has neither been randomized in this run nor been read from a file.
    /// </summary>
    public bool ShouldRandomize(ChunkIndex index)
    {
        LoadStructuresForIndex(index);
        return !randomized.Contains(index);
    }

    public void SetRandomized(ChunkIndex index)
    {
        randomized.Add(index);
    }

    public void SetAsDirty(ChunkIndex index)
    {
        dirty.Add(index);
    }

    /// <summary>
    /// Writes the chunk's structures to its file when they changed since the last write, or
    /// always when forced.
    /// </summary>
    public void SaveChunk(ChunkIndex index, bool force)
    {
        if (!force && !dirty.Contains(index))
        {
            return;
        }
        List<StructureInstanceData> structures;
        if (!_loadedData.TryGetValue(index, out structures))
        {
            return;
        }

        CheckAndCreateFolder();
        SavedChunkStructures saved = new SavedChunkStructures();
        saved.structures = structures;
        string path = GetFilePath(index);
        string temporaryPath = path + ".tmp";
        File.WriteAllText(temporaryPath, JsonUtility.ToJson(saved));
        File.Move(temporaryPath, path, true);
        dirty.Remove(index);
        randomized.Add(index);
    }

    public string GetStructuresFolder()
    {
        return string.Format("{0}/Structures", Application.persistentDataPath);
    }

    public string GetFilePath(ChunkIndex index)
    {
        return string.Format("{0}/{1}_structures_{2}.json", GetStructuresFolder(), WorldSupervisor.instance.worldName, index);
    }

    private void CheckAndCreateFolder()
    {
        if (!Directory.Exists(GetStructuresFolder()))
        {
            Directory.CreateDirectory(GetStructuresFolder());
        }
    }

    private List<StructureInstanceData> LoadFromFile(ChunkIndex index)
    {
        string path = GetFilePath(index);
        if (!File.Exists(path))
        {
            return null;
        }

        SavedChunkStructures saved = JsonUtility.FromJson<SavedChunkStructures>(File.ReadAllText(path));
        if (saved == null || saved.structures == null)
        {
            return new List<StructureInstanceData>();
        }

        return saved.structures;
    }

    /// <summary>
    /// The content of a chunk's file.
    /// </summary>
    [System.Serializable]
    private class SavedChunkStructures
    {
        public List<StructureInstanceData> structures;
    }
}
