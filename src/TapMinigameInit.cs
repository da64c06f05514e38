/*
 * Empty type handed to InitMinigame; it carries no data.
 */
using Common.Managers;
using Common.Managers.States;
using Menu;
using UnityEngine;

public class TapMinigameInit
{
}
