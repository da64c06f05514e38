/*
 * Stands in for a pending placeable. Init subscribes a one-shot timer keyed by the placeable, and
 * the first Place that has a placeable runs SetSize. When the timer fires, the placeable's world
 * representation is placed using the stored instance data, and this structure is removed from its
 * chunk's generator.
 */
using UnityEngine;

public class SpawningStructure : BasicStructure
{
	public override void Init(StructureInstanceData runtimeData, int lod)
	{
		base.Init(runtimeData, lod);

		this.runtimeData = runtimeData;

		if (this.runtimeData.spawnedPlaceable != null)
		{
			Common.Managers.Manager.Get<TimerManager>().SubscribeToTimerFinishedOneShot(this.runtimeData.spawnedPlaceable.GetTimerKey(), this.OnTimerFinished);
		}
	}

	/// <summary>
	/// Place runs on every structure update, so this flag keeps SetSize, and the objects it
	/// instantiates, to a single run.
	/// </summary>
	private bool sizeSet;
	public override void Place(ChunkIndex index, Vector3 position, bool local, Plane plane, Vector3 scale)
	{
		base.Place(index, position, local, plane, scale);

		if (!sizeSet && runtimeData.spawnedPlaceable != null)
		{
			SetSize();
			sizeSet = true;
		}
	}

	public virtual void SetSize()
	{ }

	private void OnTimerFinished()
	{

		int chunkSize = WorldSupervisor.instance.worldConfig.sizeOfChunk;
		ChunkIndex index = ChunkIndex.GetFromPosition(transform.position, chunkSize);

		runtimeData.spawnedPlaceable.GetCurrentWorldRep().Place(index,
																runtimeData.placePosition,
																runtimeData.positionOffset,
																runtimeData.yRot,
																runtimeData.biom,
																runtimeData.scale,
																runtimeData.shouldSave,
																runtimeData.owner,
																runtimeData.ingamePlaceableName);

		// Removal destroys this game object and saves the chunk's structure data.
		WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[index].structureGenerator.RemoveStructure(runtimeData);
	}

	public PlaceableObject GetPlaceable()
	{
		return this.runtimeData.spawnedPlaceable;
	}
}
