using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abstract class that provides Methods for local structure bodies or external provider structure bodies.
/// </summary>
public abstract class StructureDataProvider
{
	protected StructureDataKeeper dataKeeper;
	protected StructureSupervisor supervisor;

	/// <summary>
	/// Method that initializes the StructureDataProvider with a StructureDataKeeper and the supervisor.
	/// This Method has to be called first!
	/// </summary>
	/// <param name="dataKeeper">Storing all persistent structure instances</param>
	/// <param name="supervisor">Supervisor script for checking if everything is loaded and ready</param>
	public virtual void Init(StructureDataKeeper dataKeeper, StructureSupervisor supervisor)
	{
		this.dataKeeper = dataKeeper;
		this.supervisor = supervisor;
	}

	/// <summary>
	/// Returns already persisted structures from given Index.
	/// </summary>
	/// <param name="index">the Grid index of the loaded chunk</param>
	/// <returns>list with Structure Data</returns>
	public virtual List<StructureInstanceData> GetStructuresForIndex(ChunkIndex index)
	{
		return new List<StructureInstanceData>();
	}

	/// <summary>
	/// Provides or creates structures based on the amount of biomes in the current Chunk.
	/// If there are no structures already returns a empty list.
	/// </summary>
	/// <param name="index">the Grid index of the loaded chunk</param>
	/// <param name="biomData">the amount of every biom</param>
	/// <param name="sizeReal">the size of the chunk data</param>
	/// <returns>list with structure info data</returns>
	public virtual List<StructureInstanceData> GetOrCreateStructuresForData(ChunkIndex index, Color[,] biomData, int sizeReal)
	{
		return new List<StructureInstanceData>();
	}

	/// <summary>
	/// Checks whether the structure placement for the chunk is done.
	/// </summary>
	/// <param name="index">the Grid index of the loaded chunk.</param>
	/// <returns>if all structure data's were placed</returns>
	public virtual bool WasPlaced(ChunkIndex index)
	{
		return Structures.StructureGenerator.IsPlacingDone(index);
	}

	public void SaveStructureKeeper(ChunkIndex index)
	{
		dataKeeper.SetAsDirty(index);
		dataKeeper.SaveChunk(index, true);
	}

	public void SaveStructureKeeper(List<ChunkIndex> indexesToSave)
	{
		HashSet<ChunkIndex> already = new HashSet<ChunkIndex>();
		foreach (var index in indexesToSave)
		{
			if (!already.Contains(index))
			{
				SaveStructureKeeper(index);
				already.Add(index);
			}
		}
	}
}
