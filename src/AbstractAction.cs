/*
 * Empty behavior tree action base that the character and fielder actions derive from.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

public abstract class AbstractAction : Action
{ }
