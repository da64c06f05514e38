/*
 * Manages the structure instances of one chunk. On the first UpdateStructures it fetches the
 * chunk's instance data from the structure provider and records the terrain regions they affect.
 * Each update starts a coroutine that either hides the structures above LOD 3 or creates,
 * activates, loads the LOD of, and places each one on the chunk's height grid, yielding between
 * batches. Live structures are keyed by the hash code of their instance data, and every add,
 * remove and force-place path looks them up this way. A static set shared by all generators
 * records the chunks where placing succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Structures
{
	public class StructureGenerator
	{
		/// <summary>
		/// Number of structures per batch before the coroutine waits a frame; CheckRam lowers it to
		/// 1.
		/// </summary>
		public int numberOfStructuresPerFrame = 5;

		private static HashSet<ChunkIndex> _placingDone;

		public Dictionary<int, BasicStructure> structures;

		private List<StructureInstanceData> chunkStructures;
		/// <summary>
		/// Holds entries only for data whose GetStructureAffectedPositions has a value; stays null
		/// until GetStructureAffectedVertices runs.
		/// </summary>
		private Dictionary<StructureInstanceData, AffectedRegion> structureAffectedRects;

		private ChunkInitDTO dto;
		private ChunkIndex   index;
		private Chunk        chunk;
		private MonoBehaviour coroutineProvider;

		public StructureGenerator(MonoBehaviour coroutineProvider, ChunkIndex index, ChunkInitDTO dto)
		{
			this.coroutineProvider = coroutineProvider;
			chunk = coroutineProvider.GetComponent<Chunk>();
			this.dto = dto;
			this.index = index;

			CheckRam();

			structures = new Dictionary<int, BasicStructure>();
		}

		public static HashSet<ChunkIndex> placingDone
		{
			get
			{
				if (_placingDone == null)
				{
					_placingDone = new HashSet<ChunkIndex>();
				}

				return _placingDone;
			}
		}

		public static bool IsPlacingDone(ChunkIndex index)
		{
			return placingDone.Contains(index);
		}

		public void CheckRam()
		{
			// systemMemorySize is reported in megabytes, so this covers systems with under about 2
			// GB.
			if (SystemInfo.systemMemorySize < 2000)
			{
				numberOfStructuresPerFrame = 1;
			}
		}

		/// <summary>
		/// Updates structure objects on terrain.
		/// </summary>
		/// <param name="data">chunk data for height</param>
		/// <param name="lod">level of detail</param>
		public void UpdateStructures(ChunkData data, int lod)
		{
			// The provider is queried only once per generator; later updates reuse the same list.
			if (chunkStructures == null)
			{
				chunkStructures = dto.structureProvider.GetOrCreateStructuresForData(index, data.colors, dto.dataSize);
				GetStructureAffectedVertices();
			}

			coroutineProvider.StartCoroutine(UpdateStructuresCoroutine(data, lod));
		}

		/// <summary>
		/// Needs structureAffectedRects, so it must follow UpdateStructures; regions with no height
		/// set yet are skipped, and needsToRegenerate is only ever raised here, never cleared.
		/// </summary>
		public void ApplyStructureData()
		{
			foreach (var affectedRegion in structureAffectedRects)
			{
				if (!affectedRegion.Value.wasPosSet)
				{
					continue;
				}

				bool needsRegeneration = dto.sectorKeeper.UseAffectedRegion(index, affectedRegion.Value);
				if (!chunk.needsToRegenerate && needsRegeneration)
				{
					chunk.needsToRegenerate = true;
				}
			}
		}

		/// <summary>
		/// With remove set, existing structures whose placed bounds intersect bounds, or whose
		/// place position lies in the region, are removed first. The new data is only appended and
		/// saved; it is spawned on the next update or force place.
		/// </summary>
		public void AddStructure(AffectedRegion region, Bounds bounds, bool remove, params StructureInstanceData[] instanceData)
		{
			if (remove)
			{
				List<StructureInstanceData> toRemove = new List<StructureInstanceData>();
				foreach (var structureInstanceData in chunkStructures)
				{
					if (structures.ContainsKey(structureInstanceData.GetHashCode()))
					{
						BasicStructure structure = structures[structureInstanceData.GetHashCode()];
						if (structure.bounds.Intersects(bounds))
						{
							toRemove.Add(structureInstanceData);
						}
					}
				}
				foreach (var structureData in chunkStructures)
				{
					if (region.region.Contains(structureData.placePosition))
					{
						toRemove.Add(structureData);
					}
				}
				RemoveStructures(toRemove);
			}

			// Only the first element registers an affected region, so instanceData must not be
			// empty.
			if (instanceData[0].GetStructureAffectedPositions().HasValue)
			{
				structureAffectedRects.AddOrReplace(instanceData[0], region);
			}

			chunkStructures.AddRange(instanceData);
			dto.structureProvider.SaveStructureKeeper(index);
		}

		public void RemoveStructures(AffectedRegion region, Bounds bounds)
		{
			List<StructureInstanceData> toRemove = new List<StructureInstanceData>();
			foreach (var structureInstanceData in chunkStructures)
			{
				if (structures.ContainsKey(structureInstanceData.GetHashCode()))
				{
					BasicStructure structure = structures[structureInstanceData.GetHashCode()];
					if (structure.bounds.Intersects(bounds))
					{
						toRemove.Add(structureInstanceData);
					}
				}
			}
			foreach (var structureData in chunkStructures)
			{
				if (region.region.Contains(structureData.placePosition))
				{
					toRemove.Add(structureData);
				}
			}
			RemoveStructures(toRemove);
		}

		private void RemoveStructures(List<StructureInstanceData> toRemove)
		{
			// An item listed twice, matched by both tests, is harmless: the second pass finds
			// nothing to remove.
			toRemove.ForEach((item) =>
			{
				chunkStructures.Remove(item);

				if (structures.ContainsKey(item.GetHashCode()))
				{
					// A destroyed Unity object compares equal to null, so a structure already
					// destroyed elsewhere is only unregistered.
					if (structures[item.GetHashCode()] != null)
					{
						GameObject.Destroy(structures[item.GetHashCode()].gameObject);
					}
					structures.Remove(item.GetHashCode());
				}
			});
		}

		public void RemoveStructure(StructureInstanceData toRemove)
		{
			chunkStructures.Remove(toRemove);

			if (structures.ContainsKey(toRemove.GetHashCode()))
			{
				if (structures[toRemove.GetHashCode()] != null)
				{
					GameObject.Destroy(structures[toRemove.GetHashCode()].gameObject);
				}
				structures.Remove(toRemove.GetHashCode());
			}
			dto.structureProvider.SaveStructureKeeper(index);
		}

		public void ForcePlaceStructure(StructureInstanceData structureData)
		{
			ChunkData data = chunk.GetOrCreateChunkData();
			// CreateStructure runs only for data not yet registered, so existing structures are
			// left untouched; new ones use LOD 0.
			if (!structures.ContainsKey(structureData.GetHashCode()) && CreateStructure(structureData, 0) != null)
			{
				structures[structureData.GetHashCode()].gameObject.SetActive(true);
				structures[structureData.GetHashCode()].LoadLod(0);
				PlaceStructure(structures[structureData.GetHashCode()], data.points, structureData.placePosition, structureData.positionOffset, structureData.scale);
			}
			// The height map is saved even when nothing new was placed.
			WorldSupervisor.instance.sectorKeeper.SaveHeightMap();
		}

		public void ForcePlaceStructure(List<StructureInstanceData> structureDatas)
		{
			ChunkData data = chunk.GetOrCreateChunkData();

			foreach (var structureData in structureDatas)
			{
				if (!structures.ContainsKey(structureData.GetHashCode()) && CreateStructure(structureData, 0) != null)
				{
					structures[structureData.GetHashCode()].gameObject.SetActive(true);
					structures[structureData.GetHashCode()].LoadLod(0);
					PlaceStructure(structures[structureData.GetHashCode()], data.points, structureData.placePosition, structureData.positionOffset, structureData.scale);
				}
			}
			WorldSupervisor.instance.sectorKeeper.SaveHeightMap();
		}

		public bool DoesRegionContainsStructures(Bounds bounds, string owner)
		{
			foreach (var item in chunkStructures)
			{
				// Only structures with a non-empty owner equal to owner, and already spawned, are
				// tested against bounds.
				if (!string.IsNullOrEmpty(item.owner) && owner.Equals(item.owner) && structures.ContainsKey(item.GetHashCode()))
				{
					BasicStructure structure = structures[item.GetHashCode()];
					if (structure.bounds.Intersects(bounds))
					{
						return true;
					}
				}
			}

			return false;
		}

		public IEnumerator UpdateStructuresCoroutine(ChunkData data, int lod)
		{
			if (chunkStructures == null)
			{
				yield break;
			}

			bool wasOnePlaced = false;
			for (int i = 0; i < chunkStructures.Count; i++)
			{
				// Above LOD 3, structures are hidden but kept, so a later finer LOD reactivates
				// them without recreating them.
				if (lod > 3)
				{
					if (structures.ContainsKey(chunkStructures[i].GetHashCode()))
					{
						structures[chunkStructures[i].GetHashCode()].gameObject.SetActive(false);
					}
				}
				else
				{
					// If the prefab cannot be created, the data is skipped and does not count as
					// placed.
					if (!structures.ContainsKey(chunkStructures[i].GetHashCode()) && CreateStructure(chunkStructures[i], lod) == null)
					{
						continue;
					}

					structures[chunkStructures[i].GetHashCode()].gameObject.SetActive(true);
					structures[chunkStructures[i].GetHashCode()].LoadLod(lod);
					PlaceStructure(structures[chunkStructures[i].GetHashCode()], data.points, chunkStructures[i].placePosition, chunkStructures[i].positionOffset, chunkStructures[i].scale);
					wasOnePlaced = true;

					// The wait is keyed to the index i, not to placements made: with 5 per frame
					// it waits after i = 4, 9, 14, and hidden or skipped entries still advance i.
					if (i % numberOfStructuresPerFrame == numberOfStructuresPerFrame - 1)
					{
						yield return new WaitForEndOfFrame();
					}
				}
			}

			// A chunk joins placingDone only if at least one structure was placed, so WasPlaced
			// stays false for chunks with none.
			if (wasOnePlaced)
			{
				placingDone.Add(index);
			}
		}

		private void PlaceStructure(BasicStructure obj, float[,] values, Vector2 placePos, Vector3 offset, Vector3 scale)
		{
			Vector2 smallerPosition = Vector2.zero;
			Vector3 worldPosition = Vector3.zero;

			obj.gameObject.transform.SetParent(chunk.transform);

			// The chunk converts the grid place position into a position on the height grid and a
			// world position; offset is then added to the world position.
			chunk.GetPositionsFromGrid(values.GetLength(0), placePos, out smallerPosition, out worldPosition);
			PlaceStructureOnTerrain(obj, values, smallerPosition, worldPosition + offset, scale);
		}

		private void PlaceStructureOnTerrain(BasicStructure obj, float[,] values, Vector2 smallerPosition, Vector3 worldPosition, Vector3 scale)
		{
			// A negative grid position leaves the structure unplaced.
			if (smallerPosition.x < 0 || smallerPosition.y < 0)
			{
				return;
			}
			Plane plane = chunk.GetTriangleHit(values, smallerPosition);

			float resultY = 0;

			if (obj.runtimeData.yPosition == null)
			{
				// Without a stored height, the distance from worldPosition along an upward ray to
				// the terrain triangle's plane is used as the height.
				plane.Raycast(new Ray(worldPosition, Vector3.up), out resultY);
			}
			else
			{
				resultY = obj.runtimeData.yPosition.Value;
			}

			if (structureAffectedRects.ContainsKey(obj.runtimeData))
			{
				// Records the height in the affected region so that ApplyStructureData can pass it
				// on.
				structureAffectedRects[obj.runtimeData].posY = resultY;
			}

			obj.Place(index, worldPosition.WithY(resultY), false, plane, scale);
		}

		private BasicStructure CreateStructure(StructureInstanceData data, int lod)
		{
			// A null result means no prefab is available for this ID, and callers skip the data.
			BasicStructure structure = dto.structureSpawner.GetStructureToPlace(data.prefabID);
			if (structure == null)
			{
				return null;
			}

			structure.Init(data, lod);

			if (data.hasPlaceable)
			{
				IngamePlaceableStructure placeableStructure = structure.gameObject.AddComponent<IngamePlaceableStructure>();
				placeableStructure.OnPlaced(data.ingamePlaceableName, data.isCenter);
			}

			// Registers the structure under the data's hash code, replacing any earlier entry with
			// the same key.
			structures[data.GetHashCode()] = structure;
			return structure;
		}

		public void GetStructureAffectedVertices()
		{
			if (chunkStructures == null)
			{
				return;
			}

			// Rebuilt from scratch on each call.
			structureAffectedRects = new Dictionary<StructureInstanceData, AffectedRegion>();
			foreach (var data in chunkStructures)
			{
				Rect? rect = data.GetStructureAffectedPositions();

				if (rect.HasValue)
				{
					AffectedRegion affectedRegion = new AffectedRegion(data, rect.Value);
					structureAffectedRects.Add(data, affectedRegion);
				}
			}
		}
	}
}
