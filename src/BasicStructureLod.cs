/*
 * Loads a detail level on the sibling BasicStructure from its distance to the main camera: the
 * first index in lods.lodDistances whose threshold exceeds the distance, or nothing when it is
 * past all of them.
 */
using UnityEngine;

public class BasicStructureLod : MonoBehaviour
{
    public LodLevels lods;
    public float checkStep;
    private float lastCheck;

    private Transform mainCamera;
    private Transform structure;

    private BasicStructure basicStructure;

    public float currentDistance;
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main.transform;
        structure = transform;
        basicStructure = GetComponent<BasicStructure>();
    }

    // Update is called once per frame
    void Update()
    {
        if (mainCamera == null || structure == null || basicStructure == null)
        {
            return;
        }
        currentDistance = Vector3.Distance(structure.position, mainCamera.position);
        // Re-evaluates only once the distance has moved more than checkStep from the last
        // evaluated one; lastCheck starts at 0, so a camera that stays within checkStep never
        // triggers a load.
        if (Mathf.Abs(lastCheck - currentDistance)>checkStep)
        {
            lastCheck = currentDistance;
        
            for (int i = 0; i < lods.lodDistances.Length; i++)
            {
                if (currentDistance < lods.lodDistances[i])
                {
                    basicStructure.LoadLod(i);
                    return;
                }
            }
        }
    }
}
