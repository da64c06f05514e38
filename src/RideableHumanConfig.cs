/*
 * Records a rider's pose as asset data. Bake finds the transform with the given root name under
 * the graphic, then stores the local rotation and position of that root and of every transform
 * beneath it, replacing whatever parts were stored before.
 */
using System.Linq;
using UnityEngine;
[CreateAssetMenu(fileName = "Data", menuName = "Data/RideableConfig", order = 1)]
public class RideableHumanConfig : ScriptableObject {

    public RideableBodyPart[] bodyparts;

    public void Bake(PlayerGraphic graphic, string rootTransformName = "Human_root") {
        // First throws when no transform has exactly this name, so the graphic must contain the
        // root.
        Transform human = graphic.gameObject.GetComponentsInChildren<Transform>().First(x => x.name.Equals(rootTransformName));
        // The result also includes the root itself, so the root's own pose is stored with its
        // children.
        Transform[] allBodyparts = human.GetComponentsInChildren<Transform>();
        bodyparts = new RideableBodyPart[allBodyparts.Length];
        for (int i = 0; i < allBodyparts.Length; i++) {
            RideableBodyPart bodypart = new RideableBodyPart();
            bodypart.transformName = allBodyparts[i].name;
            bodypart.rotationOnRide = allBodyparts[i].localRotation;
            bodypart.positionOnRide = allBodyparts[i].localPosition;
            bodyparts[i] = bodypart;
        }
    }
}

[System.Serializable]
public class RideableBodyPart {
    public string transformName;
    public Quaternion rotationOnRide;
    public Vector3 positionOnRide;
}
