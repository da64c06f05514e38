/*
 * Advances a day cycle from 0 to 1 over lenghtOfDay seconds divided by timeMul, restoring and
 * saving it in PlayerPrefs. The sun is rotated only when the cycle has moved more than minimalStep
 * since the last rotation. Shader globals for unscaled time and wind are pushed every frame
 * regardless.
 */
using UnityEngine;

public class SunSupervisor : MonoBehaviour
{
    const string SUN_TIME_KEY = "sun.currentCuclePoint";

    public float lenghtOfDay = 600;
    public float timeMul = 1;

    public float minimalStep = .01f;

    public Vector4 wind;

    public GameObject sun;
    public Material skyboxMaterial;

    public float currentCyclePoint;

    public float zAngle;
    public float yAngle;

    public Vector3 axis;

    private float lastStep;

    // Use this for initialization
    private void Start()
    {
        currentCyclePoint = PlayerPrefs.GetFloat(SUN_TIME_KEY, .2f);
        skyboxMaterial = RenderSettings.skybox;
    }

    private void Update()
    {
        var step = Time.deltaTime / lenghtOfDay;
        step *= timeMul;

        currentCyclePoint += step;

        if (currentCyclePoint >= 1)
            currentCyclePoint = lastStep = 0;

        // With a 600 second day, timeMul 1 and minimalStep 0.01, the sun turns and the cycle is
        // saved about every 6 seconds.
        if (currentCyclePoint - lastStep > minimalStep)
        {
            lastStep = currentCyclePoint;
            sun.transform.rotation = Quaternion.AngleAxis(GetSunAngle(currentCyclePoint), axis);
            PlayerPrefs.SetFloat(SUN_TIME_KEY, currentCyclePoint);
        }

        Shader.SetGlobalFloat("_UnscaledTime", Time.unscaledTime);
        Shader.SetGlobalVector("_Wind", wind);
    }

    public void SetUnderwaterValue(float value)
    {
        Debug.LogError(value);
        skyboxMaterial.SetFloat("_Underwater", value);
    }

    /// <summary>
    /// Both halves are linear, so the angle equals cyclePoint times 360: 0.25 gives 90 degrees and
    /// 0.75 gives 270.
    /// </summary>
    private float GetSunAngle(float cyclePoint)
    {
        if (cyclePoint <= .5f)
            return Mathf.LerpAngle(0, 180, cyclePoint * 2);
        return Mathf.LerpAngle(180, 360, cyclePoint * 2 - 1);
    }
}
