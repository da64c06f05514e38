/*
 * An asset from the Data/AvatarList menu that holds an editable list of avatar sprites.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Data/AvatarList", order = 3)]
public class AvatarList : ScriptableObject
{
    public List<Sprite> avatars;
}
